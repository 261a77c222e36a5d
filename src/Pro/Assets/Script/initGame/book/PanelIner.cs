/*
 * Shows a two-page picture chooser for one of eight coloring categories. init grows the panel from
 * a given position to the centre, loads the category's sprites and starts on page 1. onL and onR
 * slide the two pages and update the arrows and page text once both tweens finish. on1 to on8
 * record the chosen category and picture number in Exchange and load colorGame. onClose shrinks
 * the panel back and returns key input to panel_books. LockScreen blocks input during the page
 * slides and the close animation.
 */
using UnityEngine;
using DG.Tweening;

public class PanelIner : MonoBehaviour {

	/// <summary>
	/// One sprite collection per category. setPic reads sprites x1 to x8 from the chosen one, so
	/// each collection must contain them.
	/// </summary>
	public tk2dSpriteCollectionData dinosaur;
	public tk2dSpriteCollectionData car;
	public tk2dSpriteCollectionData animal;
	public tk2dSpriteCollectionData fruit;
	public tk2dSpriteCollectionData cat;
	public tk2dSpriteCollectionData dog;
	public tk2dSpriteCollectionData kid;
	public tk2dSpriteCollectionData girl;

	public GameObject title;
	public GameObject bg;
	public GameObject panel_books;

	public GameObject panel1;
	public GameObject panel2;

	public GameObject buttonL;
	public GameObject buttonR;

	public GameObject num;

	/// <summary>
	/// Eight thumbnail slots, filled in index order from the chosen collection.
	/// </summary>
	public GameObject[] pic;

	/// <summary>
	/// Position passed to init. onClose tweens the local position back to it.
	/// </summary>
	private Vector3 v3Save;

	/// <summary>
	/// Fit factor from UIadaptation.getOnly; init scales the panel up to it.
	/// </summary>
	private float scale;

	/// <summary>
	/// Counts finished page tweens so that only the second completion of a pair applies the button
	/// state.
	/// </summary>
	private int moveOver;

	private string strName;

	public GameObject mask;

	/// <summary>
	/// Visible page, 1 or 2. It is set before a slide starts, so a repeated tap on the same arrow
	/// returns early.
	/// </summary>
	private int currentNum = 1;

	private tk2dSpriteCollectionData tcd;

	// Use this for initialization
	void Start () {
		UIAlignment();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void setCurrentGO() {
		keyMonitor.getInstance().CurrentReceiver = this.gameObject;
	}

	void UIAlignment () {
		scale = UIadaptation.getOnly();
		// The collider is the 6.4x9.6 design area divided by the fit factor, so once init scales
		// the panel by that factor the collider spans 6.4x9.6 units.
		this.gameObject.GetComponent<BoxCollider>().size = new Vector3(6.4f/UIadaptation.getOnly(), 9.6f/UIadaptation.getOnly(), 0.1f);
	}

	void onKeyCode( KeyCode kc ){
		if(kc == KeyCode.Escape)
		{
			onClose();
		}
	}

	/// <summary>
	/// Resets to page 1, places the panel at v3 with zero scale, then tweens it to local (0,0,-2)
	/// and full fit scale over 0.3 s. Only when scaling completes does it take key focus, unlock
	/// input and show the mask.
	/// </summary>
	public void init(Vector3 v3, int n) {
		currentNum = 1;
		scale = UIadaptation.getOnly();
		v3Save = v3;
		this.transform.position = v3;
		this.transform.localScale = new Vector3(0, 0, 1);
		this.transform.DOLocalMove(new Vector3(0f,0f,-2f),0.3f);
		this.transform.DOScale(new Vector3(scale, scale, 1), 0.3f).OnComplete(delegate{
			keyMonitor.getInstance().CurrentReceiver = this.gameObject;
			LockScreen.getInstance().unlockAll();
			mask.SetActive(true);
		});
		// Page 1 layout: page 2 waits 5 units to the right. The left arrow is set to white with
		// alpha 0.5 and disabled, and the counter reads 1/2.
		if(currentNum == 1) {
			panel1.transform.localPosition = new Vector3(0, 0, 0);
			panel2.transform.localPosition = new Vector3(5, 0, 0);

			buttonL.GetComponent<tk2dSprite>().color = Color.white + new Color(0, 0, 0, -0.5f);
			buttonR.GetComponent<tk2dSprite>().color = Color.white;

			buttonL.GetComponent<tk2dButton>().enabled = false;
			buttonR.GetComponent<tk2dButton>().enabled = true;

			num.GetComponent<tk2dTextMesh>().text = "1/2";
		}else if(currentNum == 2) {
			panel2.transform.localPosition = new Vector3(0, 0, 0);
			panel1.transform.localPosition = new Vector3(-5, 0, 0);

			buttonR.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f);
			buttonL.GetComponent<tk2dSprite>().color = Color.white;

			buttonR.GetComponent<tk2dButton>().enabled = false;
			buttonL.GetComponent<tk2dButton>().enabled = true;

			num.GetComponent<tk2dTextMesh>().text = "2/2";
		}
		setPic(n);
	}

	/// <summary>
	/// Maps n from 1 to 8 to a background, a name and a collection; 7 and 8 reuse backgrounds 1 and
	/// 2. Any other n still sets the title to "title"+n but keeps the previous strName and tcd.
	/// </summary>
	void setPic(int n) {
		title.GetComponent<tk2dSprite>().SetSprite ("title"+n);
		if(n == 1) {
			bg.GetComponent<tk2dSprite>().SetSprite("coloring_sbg1");
			strName = "dinosaur";
			tcd = dinosaur;
		}else if(n == 2) {
			bg.GetComponent<tk2dSprite>().SetSprite("coloring_sbg2");
			strName = "cars";
			tcd = car;
		}else if(n == 3) {
			bg.GetComponent<tk2dSprite>().SetSprite("coloring_sbg3");
			strName = "animals";
			tcd = animal;
		}else if(n == 4) {
			bg.GetComponent<tk2dSprite>().SetSprite("coloring_sbg4");
			strName = "fruits";
			tcd = fruit;
		}else if(n == 5) {
			bg.GetComponent<tk2dSprite>().SetSprite("coloring_sbg5");
			strName = "cat";
			tcd = cat;
		}else if(n == 6) {
			bg.GetComponent<tk2dSprite>().SetSprite("coloring_sbg6");
			strName = "kids";
			tcd = kid;
		}else if(n == 7) {
			bg.GetComponent<tk2dSprite>().SetSprite("coloring_sbg1");
			strName = "girls";
			tcd = girl;
		}else if(n == 8) {
			bg.GetComponent<tk2dSprite>().SetSprite("coloring_sbg2");
			strName = "dogs";
			tcd = dog;
		}
		// Slot i-1 gets sprite "x"+i, so pic[0] shows x1 and pic[7] shows x8.
		for(int i = 1;i <= 8;i++) {
			pic[i - 1].GetComponent<tk2dSprite>().SetSprite(tcd,"x" + i);
		}
	}
	
	/// <summary>
	/// Each of on1 to on8 stores the category name and its own picture number in the static
	/// Exchange fields before loading colorGame. The click sound plays only when EffectSound is 1
	/// or more.
	/// </summary>
	void on1() {
		if(UserData.getInstance().EffectSound >= 1)
			AudioManagerScript.getInstance().playButton();

		Exchange.name = strName;
		Exchange.id = 1;
		
		// Sends the progress message before the scene load replaces this scene.
		InteractionControl.getInstance().sendMessages("UTAshowProgress", "加载中");
		Application.LoadLevel("colorGame");
	}

	void on2() {
		if(UserData.getInstance().EffectSound >= 1)
			AudioManagerScript.getInstance().playButton();
		Exchange.name = strName;
		Exchange.id = 2;

		InteractionControl.getInstance().sendMessages("UTAshowProgress", "加载中");
		Application.LoadLevel("colorGame");

	}

	void on3() {
		if(UserData.getInstance().EffectSound >= 1)
			AudioManagerScript.getInstance().playButton();

		Exchange.name = strName;
		Exchange.id = 3;
		
		InteractionControl.getInstance().sendMessages("UTAshowProgress", "加载中");
		Application.LoadLevel("colorGame");

	}

	void on4() {
		if(UserData.getInstance().EffectSound >= 1)
			AudioManagerScript.getInstance().playButton();
		Exchange.name = strName;
		Exchange.id = 4;

		InteractionControl.getInstance().sendMessages("UTAshowProgress", "加载中");
		Application.LoadLevel("colorGame");

	}

	void on5() {
		if(UserData.getInstance().EffectSound >= 1)
			AudioManagerScript.getInstance().playButton();

		Exchange.name = strName;
		Exchange.id = 5;
		
		InteractionControl.getInstance().sendMessages("UTAshowProgress", "加载中");
		Application.LoadLevel("colorGame");

	}

	void on6() {
		if(UserData.getInstance().EffectSound >= 1)
			AudioManagerScript.getInstance().playButton();
		Exchange.name = strName;
		Exchange.id =6;
		
		InteractionControl.getInstance().sendMessages("UTAshowProgress", "加载中");
		Application.LoadLevel("colorGame");

	}

	void on7() {
		if(UserData.getInstance().EffectSound >= 1)
			AudioManagerScript.getInstance().playButton();

		Exchange.name = strName;
		Exchange.id = 7;
		
		InteractionControl.getInstance().sendMessages("UTAshowProgress", "加载中");
		Application.LoadLevel("colorGame");

	}

	void on8() {
		if(UserData.getInstance().EffectSound >= 1)
			AudioManagerScript.getInstance().playButton();
		Exchange.name = strName;
		Exchange.id = 8;

		InteractionControl.getInstance().sendMessages("UTAshowProgress", "加载中");
		Application.LoadLevel("colorGame");

	}
	
	/// <summary>
	/// Reverses init. It hides the mask and locks input at once, then tweens back to v3Save at zero
	/// scale. When the tween completes, it deactivates the object without destroying it, hands key
	/// focus to panel_books and unlocks input.
	/// </summary>
	void onClose(){
		mask.SetActive(false);
		LockScreen.getInstance().lockAll();
		this.transform.DOLocalMove(v3Save, 0.3f);
		this.transform.DOScale(new Vector3(0, 0, 1), 0.3f).OnComplete(delegate{
			this.gameObject.SetActive(false);
			keyMonitor.getInstance().CurrentReceiver = panel_books;
			LockScreen.getInstance().unlockAll();
		});

	}

	/// <summary>
	/// Slides back to page 1, moving page 1 to x 0 and page 2 to x 5 over 0.4 s with input locked.
	/// Each completion increments moveOver; the second one resets it, unlocks input, and sets the
	/// arrows and counter from currentNum.
	/// </summary>
	void onL() {
		if(currentNum == 1) {
			return;
		}
		moveOver = 0;
		currentNum = 1;
		LockScreen.getInstance().lockAll();
		panel1.transform.DOLocalMoveX(0, 0.4f).OnComplete(delegate{
			moveOver ++;
			if(moveOver == 2) {
				moveOver = 0;
				LockScreen.getInstance().unlockAll();
				if(currentNum == 1) {
					// += lowers the arrow's current alpha by 0.5 instead of setting it, so the
					// result depends on its alpha before the slide; from white it becomes 0.5.
					buttonL.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f) ;
					buttonR.GetComponent<tk2dSprite>().color = Color.white;
					buttonL.GetComponent<tk2dButton>().enabled = false;
					buttonR.GetComponent<tk2dButton>().enabled = true;
					num.GetComponent<tk2dTextMesh>().text = "1/2";
				}else if(currentNum == 2) {
					buttonR.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f) ;
					buttonL.GetComponent<tk2dSprite>().color = Color.white;
					buttonR.GetComponent<tk2dButton>().enabled = false;
					buttonL.GetComponent<tk2dButton>().enabled = true;
					num.GetComponent<tk2dTextMesh>().text = "2/2";
				}
			}
		});
		panel2.transform.DOLocalMoveX(5, 0.4f).OnComplete(delegate{
			moveOver ++;
			if(moveOver == 2) {
				moveOver = 0;
				LockScreen.getInstance().unlockAll();
				if(currentNum == 1) {
					buttonL.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f) ;
					buttonR.GetComponent<tk2dSprite>().color = Color.white;
					buttonL.GetComponent<tk2dButton>().enabled = false;
					buttonR.GetComponent<tk2dButton>().enabled = true;
					num.GetComponent<tk2dTextMesh>().text = "1/2";
				}else if(currentNum == 2) {
					buttonR.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f) ;
					buttonL.GetComponent<tk2dSprite>().color = Color.white;
					buttonR.GetComponent<tk2dButton>().enabled = false;
					buttonL.GetComponent<tk2dButton>().enabled = true;
					num.GetComponent<tk2dTextMesh>().text = "2/2";
				}
			}
		});
	}

	/// <summary>
	/// Mirror of onL: page 1 moves to x -5 and page 2 to x 0, and the panel ends in the 2/2 state.
	/// </summary>
	void onR() {
		if(currentNum == 2) {
			return;
		}
		moveOver = 0;
		currentNum = 2;
		LockScreen.getInstance().lockAll();
		panel1.transform.DOLocalMoveX(-5, 0.4f).OnComplete(delegate{
			moveOver ++;
			if(moveOver == 2) {
				moveOver = 0;
				LockScreen.getInstance().unlockAll();
				if(currentNum == 1) {
					buttonL.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f) ;
					buttonR.GetComponent<tk2dSprite>().color = Color.white;
					buttonL.GetComponent<tk2dButton>().enabled = false;
					buttonR.GetComponent<tk2dButton>().enabled = true;
					num.GetComponent<tk2dTextMesh>().text = "1/2";
				}else if(currentNum == 2) {
					buttonR.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f) ;
					buttonL.GetComponent<tk2dSprite>().color = Color.white;
					buttonR.GetComponent<tk2dButton>().enabled = false;
					buttonL.GetComponent<tk2dButton>().enabled = true;
					num.GetComponent<tk2dTextMesh>().text = "2/2";
				}
			}
		});
		panel2.transform.DOLocalMoveX(0, 0.4f).OnComplete(delegate{
			moveOver ++;
			if(moveOver == 2) {
				moveOver = 0;
				LockScreen.getInstance().unlockAll();
				if(currentNum == 1) {
					buttonL.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f) ;
					buttonR.GetComponent<tk2dSprite>().color = Color.white;
					buttonL.GetComponent<tk2dButton>().enabled = false;
					buttonR.GetComponent<tk2dButton>().enabled = true;
					num.GetComponent<tk2dTextMesh>().text = "1/2";
				}else if(currentNum == 2) {
					buttonR.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f) ;
					buttonL.GetComponent<tk2dSprite>().color = Color.white;
					buttonR.GetComponent<tk2dButton>().enabled = false;
					buttonL.GetComponent<tk2dButton>().enabled = true;
					num.GetComponent<tk2dTextMesh>().text = "2/2";
				}
			}
		});
	}
}
