/*
 * Runs a two-page book menu of eight book buttons on two panels that slide sideways. Start unmasks
 * the screen, scales each book's horizontal position by the screen factor, makes this object the
 * key receiver and sets up the arrow buttons for page 1. onL and onR set the target page first,
 * lock the screen and tween both panels at once; the two tween callbacks share moveOver, and only
 * the second one to finish unlocks the screen and refreshes the arrows and the "n/2" label. Each
 * book handler sends an interaction message, locks the screen and opens the detail panel at that
 * book, while Escape or onBack load the "home" scene.
 */
using UnityEngine;
using DG.Tweening;

public class PanelBooks : MonoBehaviour {
    public GameObject book1;
    public GameObject book2;
    public GameObject book3;
    public GameObject book4;
    public GameObject book5;
    public GameObject book6;
    public GameObject book7;
    public GameObject book8;
    public GameObject panel1;
    public GameObject panel2;
    public GameObject buttonL;
    public GameObject buttonR;
    public GameObject num;
    public GameObject iner;
    /// <summary>
    /// Current page, 1 or 2; onL and onR write it before starting the tweens so the completion
    /// callbacks style the arrows for the page being moved to.
    /// </summary>
    private int currentNum = 1;
    /// <summary>
    /// Counts how many of the two panel tweens of the current slide have finished; the value 2
    /// means both panels have arrived.
    /// </summary>
    private int moveOver = 0;
	void Start () {
		PanelMask.getInstance ().unMaskAll ();
		UIAlignment ();
		setCurrentGO ();
		// currentNum is still its initial 1 here, so the first branch runs: the left arrow's alpha
		// drops by 0.5 (1 becomes 0.5) and it is disabled, and the right arrow is reset to white
		// and enabled.
		if (currentNum == 1) {
            buttonL.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f);
            buttonR.GetComponent<tk2dSprite>().color = Color.white;
            buttonL.GetComponent<tk2dButton>().enabled = false;
            buttonR.GetComponent<tk2dButton>().enabled = true;
            num.GetComponent<tk2dTextMesh>().text = "1/2";
		} else if (currentNum == 2) {
            buttonR.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f);
            buttonL.GetComponent<tk2dSprite>().color = Color.white;
            buttonR.GetComponent<tk2dButton>().enabled = false;
            buttonL.GetComponent<tk2dButton>().enabled = true;
            num.GetComponent<tk2dTextMesh>().text = "2/2";
		}
	}
	
	void Update () {
	
	}

	void setCurrentGO(){
		keyMonitor.getInstance ().CurrentReceiver = gameObject;
	}

	/// <summary>
	/// Escape leaves for the "home" scene; every other key is ignored.
	/// </summary>
	void onKeyCode(KeyCode kc){
		if (kc == KeyCode.Escape) {
			Application.LoadLevel("home");
		}
	}

	/// <summary>
	/// Each book keeps its y, gets z 0 and has its local x multiplied by the x factor, so a factor
	/// of 1.25 moves x 2 to 2.5. The factor is applied to the current position, so a second call
	/// would scale the books again.
	/// </summary>
	void UIAlignment(){
		book1.transform.localPosition = new Vector3(UIadaptation.getXY().x*book1.transform.localPosition.x, book1.transform.localPosition.y, 0);
		book2.transform.localPosition = new Vector3(UIadaptation.getXY().x*book2.transform.localPosition.x, book2.transform.localPosition.y, 0);
		book3.transform.localPosition = new Vector3(UIadaptation.getXY().x*book3.transform.localPosition.x, book3.transform.localPosition.y, 0);
		book4.transform.localPosition = new Vector3(UIadaptation.getXY().x*book4.transform.localPosition.x, book4.transform.localPosition.y, 0);
		book5.transform.localPosition = new Vector3(UIadaptation.getXY().x*book5.transform.localPosition.x, book5.transform.localPosition.y, 0);
		book6.transform.localPosition = new Vector3(UIadaptation.getXY().x*book6.transform.localPosition.x, book6.transform.localPosition.y, 0);
		book7.transform.localPosition = new Vector3(UIadaptation.getXY().x*book7.transform.localPosition.x, book7.transform.localPosition.y, 0);
		book8.transform.localPosition = new Vector3(UIadaptation.getXY().x*book8.transform.localPosition.x, book8.transform.localPosition.y, 0);
	}

	/// <summary>
	/// Does nothing on page 1. Otherwise panel1 slides back to x 0 and panel2 out to x 6.4, both
	/// over 0.4 seconds.
	/// </summary>
	void onL(){
		if (currentNum == 1) {
			return;
		}
		// Clears any count left from an earlier slide so that only this slide's two completions
		// reach 2.
		moveOver = 0;
		currentNum = 1;
		// The screen stays locked until the second tween callback calls unlockAll.
		LockScreen.getInstance ().lockAll ();
		panel1.transform.DOLocalMoveX (0, 0.4f).OnComplete (
			() => {
				moveOver++;
				// Either panel may finish first, so both callbacks carry the same code and only
				// the one that brings the count to 2 unlocks and updates the arrows.
				if(moveOver == 2){
					moveOver = 0;
					LockScreen.getInstance().unlockAll();
					if (currentNum == 1) {
						buttonL.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f);
						buttonR.GetComponent<tk2dSprite>().color = Color.white;
						buttonL.GetComponent<tk2dButton>().enabled = false;
						buttonR.GetComponent<tk2dButton>().enabled = true;
						num.GetComponent<tk2dTextMesh>().text = "1/2";
					} else if (currentNum == 2) {
                        buttonR.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f);
                        buttonL.GetComponent<tk2dSprite>().color = Color.white;
                        buttonR.GetComponent<tk2dButton>().enabled = false;
                        buttonL.GetComponent<tk2dButton>().enabled = true;
						num.GetComponent<tk2dTextMesh>().text = "2/2";
					}
				}
			});
		panel2.transform.DOLocalMoveX (6.4f, 0.4f).OnComplete (
			() => {
				moveOver++;
				if(moveOver == 2){
					moveOver = 0;
					LockScreen.getInstance().unlockAll();
					if (currentNum == 1) {
                        buttonL.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f);
                        buttonR.GetComponent<tk2dSprite>().color = Color.white;
                        buttonL.GetComponent<tk2dButton>().enabled = false;
                        buttonR.GetComponent<tk2dButton>().enabled = true;
						num.GetComponent<tk2dTextMesh>().text = "1/2";
					} else if (currentNum == 2) {
                        buttonR.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f);
                        buttonL.GetComponent<tk2dSprite>().color = Color.white;
                        buttonR.GetComponent<tk2dButton>().enabled = false;
                        buttonL.GetComponent<tk2dButton>().enabled = true;
						num.GetComponent<tk2dTextMesh>().text = "2/2";
					}
				}
			});
	}

	/// <summary>
	/// Mirror of onL: does nothing on page 2, otherwise panel1 slides out to x -6.4 and panel2 in
	/// to x 0.
	/// </summary>
	void onR(){
		if (currentNum == 2) {
			return;
		}
		moveOver = 0;
		currentNum = 2;
		LockScreen.getInstance ().lockAll ();
		panel1.transform.DOLocalMoveX (-6.4f, 0.4f).OnComplete (
			() => {
				moveOver++;
				if(moveOver == 2){
					moveOver = 0;
					LockScreen.getInstance().unlockAll();
					if (currentNum == 1) {
                        buttonL.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f);
                        buttonR.GetComponent<tk2dSprite>().color = Color.white;
                        buttonL.GetComponent<tk2dButton>().enabled = false;
                        buttonR.GetComponent<tk2dButton>().enabled = true;
						num.GetComponent<tk2dTextMesh>().text = "1/2";
					} else if (currentNum == 2) {
                        buttonR.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f);
                        buttonL.GetComponent<tk2dSprite>().color = Color.white;
                        buttonR.GetComponent<tk2dButton>().enabled = false;
                        buttonL.GetComponent<tk2dButton>().enabled = true;
						num.GetComponent<tk2dTextMesh>().text = "2/2";
					}
				}
			});
		panel2.transform.DOLocalMoveX (0, 0.4f).OnComplete (
			() => {
				moveOver++;
				if(moveOver == 2){
					moveOver = 0;
					LockScreen.getInstance().unlockAll();
					if (currentNum == 1) {
                        buttonL.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f);
                        buttonR.GetComponent<tk2dSprite>().color = Color.white;
                        buttonL.GetComponent<tk2dButton>().enabled = false;
                        buttonR.GetComponent<tk2dButton>().enabled = true;
						num.GetComponent<tk2dTextMesh>().text = "1/2";
					} else if (currentNum == 2) {
                        buttonR.GetComponent<tk2dSprite>().color += new Color(0, 0, 0, -0.5f);
                        buttonL.GetComponent<tk2dSprite>().color = Color.white;
                        buttonR.GetComponent<tk2dButton>().enabled = false;
                        buttonL.GetComponent<tk2dButton>().enabled = true;
						num.GetComponent<tk2dTextMesh>().text = "2/2";
					}
				}
			});
	}

	/// <summary>
	/// The ID string sent with "clickImage" is set for each book and differs from the book's number
	/// (book 1 sends "7"). The screen is locked while the detail panel is active.
	/// </summary>
	void on1(){
        InteractionControl.getInstance().sendMessages("UTAclickButton", "clickImage",  "7");
		LockScreen.getInstance ().lockAll ();
		iner.SetActive (true);
		// Passes the book's world position, not its local position, together with its number 1 to
		// 8.
		iner.GetComponent<PanelIner>().init (book1.transform.position, 1);
	}
	
	void on2(){
        InteractionControl.getInstance().sendMessages("UTAclickButton", "clickImage", "4");
		LockScreen.getInstance ().lockAll ();
		iner.SetActive (true);
		iner.GetComponent<PanelIner>().init (book2.transform.position, 2);
	}
	
	void on3(){
        InteractionControl.getInstance().sendMessages("UTAclickButton", "clickImage",  "6");
        LockScreen.getInstance().lockAll();
        iner.SetActive (true);
		iner.GetComponent<PanelIner>().init (book3.transform.position, 3);
    }
	
	void on4(){
        InteractionControl.getInstance().sendMessages("UTAclickButton", "clickImage",  "5");
        LockScreen.getInstance().lockAll();
        iner.SetActive (true);
		iner.GetComponent<PanelIner>().init (book4.transform.position, 4);
    }
	
	void on5(){
		InteractionControl.getInstance().sendMessages("UTAclickButton", "clickImage", "1");
		LockScreen.getInstance ().lockAll ();
		iner.SetActive (true);
		iner.GetComponent<PanelIner>().init (book5.transform.position, 5);
	}
	
	void on6(){
		InteractionControl.getInstance().sendMessages("UTAclickButton", "clickImage", "3");
		LockScreen.getInstance ().lockAll ();
		iner.SetActive (true);
		iner.GetComponent<PanelIner>().init (book6.transform.position, 6);
	}
	
	void on7(){
        InteractionControl.getInstance().sendMessages("UTAclickButton", "clickImage", "2");
        LockScreen.getInstance().lockAll();
        iner.SetActive (true);
		iner.GetComponent<PanelIner>().init (book7.transform.position, 7);
	}
	
	void on8(){
        InteractionControl.getInstance().sendMessages("UTAclickButton", "clickImage",  "8");
        LockScreen.getInstance().lockAll();
        iner.SetActive (true);
		iner.GetComponent<PanelIner>().init (book8.transform.position, 8);
	}
	
	/// <summary>
	/// The button sound plays only when the EffectSound setting is 1 or more; the scene change
	/// happens either way.
	/// </summary>
	void onBack(){
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance().playButton();
		}
		Application.LoadLevel ("home");
	}
}
