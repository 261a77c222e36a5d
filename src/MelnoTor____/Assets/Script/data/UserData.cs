/*
 * Keeps the player's saved state in PlayerPrefs behind one instance that is created eagerly. Each
 * counter property reads its key with a default of 0 and writes straight back, so nothing is
 * cached in fields. Costs, the level count and the share amount are plain fields that exist only
 * in memory. Per-level scores and stars are each stored as one '|'-joined string of guanQiaMaxNum
 * entries, and isOpenLevel reads those arrays back to decide whether a level can be played.
 */
using UnityEngine;

public class UserData {
	/// <summary>
	/// PlayerPrefs key names. Renaming one leaves values already saved under the old key
	/// unreachable.
	/// </summary>
	private string goldNumStr = "goldNum";
	private string sliverNumStr = "sliverNum";
	private string gemNumStr = "gemNum";
	private string sameAsNumStr = "sameAsNum";
	private string dyeNumStr = "dyeNum";
	private string eliminateNumStr = "eliminateNum";
	private string boomNumStr = "boomNum";
	private string stepNumStr = "stepNum";
	private string pointDecreaseNumStr = "pointDecreaseNum";
	private string freezeNumStr = "freezeNum";
	private string timerNumStr = "timerNum";
	private string normalLineNumStr = "normalLineNum";
	private string reflexLineNumStr = "reflexLineNum";
	private string hammerNumStr = "hammerNum";
	private string levelScoreStr = "levelScore";
	private string levelStarStr = "levelStar";
	private string levelStarSumStr = "levelStarSum";
	private string levelHighScoreStr = "levelHighScore";
	private string effectSoundStr = "effectSound";
	private string musicSoundStr = "musicSound";
	
	/// <summary>
	/// These values are held only in memory. Setters change them for the current run, and the next
	/// launch starts again from these initial values.
	/// </summary>
	private int normalLineCost = 7800;
	private int pointDecreaseCost = 36000;
	private int timerCost = 10000;
	private int stepCost = 10000;
	private int freezeCost = 10000;

	/// <summary>
	/// Level count. It is also the length of the score and star arrays and the bound that
	/// isOpenLevel checks against.
	/// </summary>
	private int guanQiaMaxNum = 90;
	private int shareMoney = 100; 
	/// <summary>
	/// Runs once, when the static instance is built. Each sound flag is seeded to 1 only when its
	/// key is absent, which is when GetInt returns the -1 default, so a saved 0 is kept.
	/// </summary>
	private UserData(){
		if(PlayerPrefs.GetInt(effectSoundStr,-1) == -1){
			PlayerPrefs.SetInt(effectSoundStr,1);
		}

		if(PlayerPrefs.GetInt(musicSoundStr,-1) == -1){
			PlayerPrefs.SetInt(musicSoundStr,1);
		}

	}
	
	private static UserData ud = new UserData();
	
	public static UserData getInstance(){
		return ud;
	}

	public int LevelHighScore
	{
		get{ return PlayerPrefs.GetInt(levelHighScoreStr,0); }
		set{ PlayerPrefs.SetInt(levelHighScoreStr,value); }
	}

	public int GoldNum{
		get{ return PlayerPrefs.GetInt(goldNumStr,0); }
		set{ PlayerPrefs.SetInt(goldNumStr,value); }
	}

	public int SliverNum{
		get{ return PlayerPrefs.GetInt(sliverNumStr,0); }
		set{ PlayerPrefs.SetInt(sliverNumStr,value); }
	}

	public int GemNum{
		get{ return PlayerPrefs.GetInt(gemNumStr,0); }
		set{ PlayerPrefs.SetInt(gemNumStr,value); }
	}


	public int SameAsNum{
		get{ return PlayerPrefs.GetInt(sameAsNumStr,0); }
		set{ PlayerPrefs.SetInt(sameAsNumStr,value); }
	}

	public int DyeNum{
		get{ return PlayerPrefs.GetInt(dyeNumStr,0); }
		set{ PlayerPrefs.SetInt(dyeNumStr,value); }
	}

	public int EliminateNum{
		get{ return PlayerPrefs.GetInt(eliminateNumStr,0); }
		set{ PlayerPrefs.SetInt(eliminateNumStr,value); }
	}

	public int BoomNum{
		get{ return PlayerPrefs.GetInt(boomNumStr,0); }
		set{ PlayerPrefs.SetInt(boomNumStr,value); }
	}

	public int StepNum{
		get{ return PlayerPrefs.GetInt(stepNumStr,0); }
		set{ PlayerPrefs.SetInt(stepNumStr,value); }
	}

	public int NormalLineNum{
		get{ return PlayerPrefs.GetInt(normalLineNumStr,0); }
		set{ PlayerPrefs.SetInt(normalLineNumStr,value); }
	}

	public int ReflexLineNum{
		get{ return PlayerPrefs.GetInt(reflexLineNumStr,0); }
		set{ PlayerPrefs.SetInt(reflexLineNumStr,value); }
	}

	public int HammerNum{
		get{ return PlayerPrefs.GetInt(hammerNumStr,0); }
		set{ PlayerPrefs.SetInt(hammerNumStr,value); }
	}

	public int PointDecreaseNum{
		get{ return PlayerPrefs.GetInt(pointDecreaseNumStr,0); }
		set{ PlayerPrefs.SetInt(pointDecreaseNumStr,value); }
	}

	public int FreezeNum{
		get{ return PlayerPrefs.GetInt(freezeNumStr,0); }
		set{ PlayerPrefs.SetInt(freezeNumStr,value); }
	}

	public int TimerNum{
		get{ return PlayerPrefs.GetInt(timerNumStr,0); }
		set{ PlayerPrefs.SetInt(timerNumStr,value); }
	}

	/// <summary>
	/// The getter's default is 0, but the constructor has already written 1 for a missing key, so a
	/// fresh install reads 1.
	/// </summary>
	public int EffectSound{
		get{ return PlayerPrefs.GetInt(effectSoundStr,0); }
		set{ PlayerPrefs.SetInt(effectSoundStr,value); }
	}

	public int MusicSound{
		get{ return PlayerPrefs.GetInt(musicSoundStr,0); }
		set{ PlayerPrefs.SetInt(musicSoundStr,value); }
	}

	public int GuanQiaMaxNum{
		get{ return guanQiaMaxNum; }
		set{ guanQiaMaxNum = value; }
	}

	public int NormalLineCost{
		get{ return normalLineCost; }
		set{ normalLineCost = value; }
	}

	public int TimerCost{
		get{ return timerCost; }
		set{ timerCost = value; }
	}
	
	public int PointDecreaseCost{
		get{ return pointDecreaseCost; }
		set{ pointDecreaseCost = value; }
	}

	public int FreezeCost{
		get{ return freezeCost; }
		set{ freezeCost = value; }
	}

	public int StepCost{
		get{ return stepCost; }
		set{ stepCost = value; }
	}

	public int LevelStarSum
	{
		get{ return PlayerPrefs.GetInt(levelStarSumStr,0); }
		set{ PlayerPrefs.SetInt(levelStarSumStr,value); }
	}

	public int ShareMoney
	{
		get{ return shareMoney; }
		set{ shareMoney = value; }
	}

	/// <summary>
	/// An absent key yields the default "0", and the getter then returns an empty array. Otherwise
	/// the string is split on '|' into an array of guanQiaMaxNum. For example, "120|0|-1" fills the
	/// first three slots and leaves the rest at 0. More items than guanQiaMaxNum, or an item that
	/// is not an integer, throws.
	/// </summary>
	public int[] LevelScoreArray
	{
		get
		{ 
			string levels = PlayerPrefs.GetString(levelScoreStr,"0");
			if(!levels.Equals("0")){
				int[] levelScore = new int[guanQiaMaxNum];
				string[] items = levels.Split(new char[]{'|'});
				for(int i = 0; i < items.Length;i++) {
					levelScore[i] = int.Parse(items[i]);
				}
				return levelScore;
			}
			return new int[0];
		}
		// Writes exactly guanQiaMaxNum values joined by '|', with no trailing separator, so the
		// array must have at least that many entries. With 3 levels, {5,0,-1} becomes "5|0|-1".
		set
		{ 
			string scores = string.Empty;
			int[] values = value;
			for(int i = 0; i < guanQiaMaxNum;i++) {
				if(i != guanQiaMaxNum - 1) {
					scores += values[i].ToString() + "|";
				}else{
					scores += values[i].ToString();
				}
			}
			PlayerPrefs.SetString(levelScoreStr,scores); 
		}
	}

	/// <summary>
	/// Same encoding and same rules as LevelScoreArray, stored under its own key.
	/// </summary>
	public int[] LevelStarArray
	{
		get{ 
			string stars = PlayerPrefs.GetString(levelStarStr,"0");
			if(!stars.Equals("0")){
				int[] starValue = new int[guanQiaMaxNum];
				string[] items = stars.Split(new char[]{'|'});
				for(int i = 0; i < items.Length;i++) {
					starValue[i] = int.Parse(items[i]);
				}
				return starValue;
			}

			return new int[0];
		}
		set
		{ 
			string stars = string.Empty;
			int[] values = value;
			for(int i = 0; i < guanQiaMaxNum;i++) {
				if(i != guanQiaMaxNum - 1) {
					stars += values[i].ToString() + "|";
				}else{
					stars += values[i].ToString();
				}
			}

			PlayerPrefs.SetString(levelStarStr,stars); 
		}
	}

	/// <summary>
	/// lv is 1-based. Up to guanQiaMaxNum, a level is open when its saved score is 0 or more, so a
	/// negative score marks it locked; lv 3 checks scores[2]. Past the last level, a level opens
	/// only once the last level has at least one star. Both arrays must have been saved first,
	/// because the empty array returned when nothing is saved has no index to read.
	/// </summary>
	public bool isOpenLevel(int lv) {
		if(lv <= guanQiaMaxNum) {
			int[]  scores = LevelScoreArray;
			if(scores[lv - 1] >= 0) {
				return true;
			}
			return false;
		}else{
			int[] stars = LevelStarArray;
			if(stars[guanQiaMaxNum - 1] >= 1) {
				return true;
			}
			return false;
		}
	}

}
