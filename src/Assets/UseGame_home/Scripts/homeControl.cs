/*
 * Runs the home screen. Start clears masks, registers as the back-key receiver and scales bg and
 * qq. It then sets the music and effect toggle sprites from UserData and starts background music
 * when music is on. Update crossfades the two background layers. The toggles flip the stored sound
 * settings, the pen and colour buttons load the drawing and colour-selection scenes, and Escape
 * sends UTAshowExitAD through InteractionControl.
 */
using UnityEngine;

public class HomeControl : MonoBehaviour {
	public GameObject buttonSoundMusic;
	public GameObject buttonSoundEffect;
	public GameObject buttonColor;
	public GameObject buttonDraw;
	public GameObject bg;
	public GameObject bg1;
	public GameObject bg2;
	public GameObject qq;
	/// <summary>
	/// Time gathered since the last fade step; a step runs once 0.05 s have built up.
	/// </summary>
	private float deltaTime =0;
	private float deltaTime2= 0;
	private float alpha1=0;
	private bool isBg1 = false;
	private bool isBg2 = false;
	/// <summary>
	/// alpha1 and alpha2 start at 0 and 1 and move by opposite amounts, so they always sum to 1.
	/// </summary>
	private float alpha2 =1;
	/// <summary>
	/// Step size whose sign flips when alpha1 rises past 2 or drops below -1; each sweep of about 3
	/// units takes about 150 steps, roughly 7.5 s.
	/// </summary>
	private float value = 0.02f;
	// Update is called once per frame
	void Update () {
		deltaTime+=Time.deltaTime;
		if(deltaTime>=0.05f){
			deltaTime=0;
			alpha1+=value;
			bg1.GetComponent<tk2dSprite>().color = new Color(1,1,1,alpha1);
			alpha2-=value;
			bg2.GetComponent<tk2dSprite>().color = new Color(1,1,1,alpha2);
			if(alpha1>2){
				value = -0.02f;
			}
			if(alpha1<-1){
				value = 0.02f;
			}
			
		}
	}
	
	private void UIAlignment(){
		bg.transform.localScale *= UIadaptation.getOnly();
		qq.transform.localScale *= UIadaptation.getOnly();
	}

	// Use this for initialization
	void Start () {
		PanelMask.getInstance().unMaskAll();
		setCurrentGO ();
		UIAlignment ();
		if (UserData.getInstance ().MusicSound >= 1) {
			// Random.Range with int arguments excludes the maximum, so bgNum gets a value from 1
			// to 8.
			ItselfAudio.bgNum = Random.Range (1, 9);
			buttonSoundMusic.GetComponent<tk2dSprite> ().SetSprite ("home_musicON");
			AudioManagerScript.getInstance ().setBGmusic (true);
		} else {
			buttonSoundMusic.GetComponent<tk2dSprite> ().SetSprite ("home_musicOFF");
		}
		if (UserData.getInstance ().EffectSound >= 1) {	
			buttonSoundEffect.GetComponent<tk2dSprite> ().SetSprite ("home_effectON");
		} else {
			buttonSoundEffect.GetComponent<tk2dSprite> ().SetSprite ("home_effectOFF");
		}
		InteractionControl.getInstance ().sendMessages ("UTAshowAll", string.Empty);

		InteractionControl.getInstance ().sendMessages ("UTAshowQQqun",this.gameObject);
	}

	private void setCurrentGO(){
		keyMonitor.getInstance ().CurrentReceiver = this.gameObject;
	}

	void OnEnable(){
	}
	void OnDisable(){
	}
	private void onSoundMusic(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickMainButton","4");
		// Turning music on picks a new random bgNum before starting playback; turning it off only
		// stops it.
		if (UserData.getInstance ().MusicSound >= 1) {
			UserData.getInstance ().MusicSound = 0;
			buttonSoundMusic.GetComponent<tk2dSprite> ().SetSprite ("home_musicOFF");
			AudioManagerScript.getInstance ().setBGmusic (false);
		} else {
			ItselfAudio.bgNum = Random.Range (1, 9);
			UserData.getInstance ().MusicSound = 1;
			buttonSoundMusic.GetComponent<tk2dSprite> ().SetSprite ("home_musicON");
			AudioManagerScript.getInstance ().setBGmusic (true);
		}

		
	}
	private void onSoundEffect(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickMainButton","3");
		if (UserData.getInstance ().EffectSound >= 1) {
			UserData.getInstance ().EffectSound = 0;
			buttonSoundEffect.GetComponent<tk2dSprite> ().SetSprite ("home_effectOFF");
		} else {
			UserData.getInstance ().EffectSound = 1;
			buttonSoundEffect.GetComponent<tk2dSprite> ().SetSprite ("home_effectON");
		}
	}
	private void onBack(){
		InteractionControl.getInstance().sendMessages("UTAopenBack",string.Empty);
	}

	private void onPen(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickMainButton","2");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		Application.LoadLevel ("drawGame");
	}
	private void onColor(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickMainButton","1");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		Application.LoadLevel ("selectColor");
	}

	private void onKeyCode(KeyCode kc){
		if (kc == KeyCode.Escape){
			InteractionControl.getInstance().sendMessages("UTAshowExitAD",string.Empty);
		}
	}
	private void getQQ(string rs){
		// A result of "0" hides qq; any other string is shown as the text of its "num" child.
		if(rs.Equals("0")){
			qq.SetActive(false);
		}else{
			qq.SetActive(true);
			qq.transform.FindChild("num").GetComponent<tk2dTextMesh>().text=rs;
		}
	}
}
