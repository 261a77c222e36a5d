/*
 * Drives the top toolbar of the colouring scene. Start scales the button positions to the screen
 * and registers this object as the back-key receiver. It also listens for "color", "colorPenTye"
 * and "pic" broadcasts, which keep the pen indicator and stamp preview in step. Each private on*
 * handler reports a click index through InteractionControl and plays the button sound when effects
 * are on, and most of them broadcast "pause" true before opening a popup panel. paintType switches
 * between pen and stamp mode, and the two lower panels slide 1.5 units in opposite directions on
 * each switch.
 */
using UnityEngine;
using DG.Tweening;
public class PanelTop : MonoBehaviour {
	public GameObject buttonBack;
	public GameObject buttonPen;
	public GameObject buttonPic;
	public GameObject buttonEaser;
	public GameObject buttonShare;
	public GameObject panel_pen;
	public GameObject panel_ban;
	public GameObject panel_share;
	public GameObject penColorUp;
	public GameObject penColorDown;
	public GameObject panel_downColor;
	public GameObject panel_downPic;
	public GameObject pic;
	/// <summary>
	/// 0 means pen mode and 1 means stamp mode; onPic sets 1 and onPen puts it back to 0.
	/// </summary>
	private int paintType = 0;
	/// <summary>
	/// Starts blue to match the colour init paints on penColorDown, and is replaced by each "color"
	/// broadcast.
	/// </summary>
	private Color currentColor = Color.blue;
	/// <summary>
	/// Last pen type received on "colorPenTye"; it is handed to the init of every new pen panel.
	/// </summary>
	private colorPenTye pt = colorPenTye.Crayon;
	private string picName = "stamp_1";
	// Use this for initialization
	void Start () {
		// Reset on every scene start, so the first back press in this visit opens the share panel
		// again.
		Exchange.HaveSave = false;
		UIAlignment ();
		Messenger.AddListener<Color> ("color", onChangeColor);
		Messenger.AddListener<colorPenTye> ("colorPenTye", onChangePen);
		Messenger.AddListener<string> ("pic", onChangePic);
		// Makes this toolbar the object keyMonitor sends "onKeyCode" to, so Escape ends up in
		// onBack here.
		setCurrentGO ();
		init ();

		InteractionControl.getInstance().sendMessages("UTAshowProgress",string.Empty);
		InteractionControl.getInstance().sendMessages("UTAshowTableScreen",string.Empty);
	}

	private void setCurrentGO(){
		keyMonitor.getInstance ().CurrentReceiver = this.gameObject;
	}
	private void UIAlignment(){
		// Only x is multiplied by the horizontal factor, e.g. x = -4 with a factor of 1.2 becomes
		// -4.8; y is kept and z is forced to 0.
		buttonBack.transform.localPosition = new Vector3 (UIadaptation.getXY().x* buttonBack.transform.localPosition.x, buttonBack.transform.localPosition.y, 0);
		buttonPen.transform.localPosition = new Vector3 (UIadaptation.getXY().x* buttonPen.transform.localPosition.x, buttonPen.transform.localPosition.y, 0);
		buttonEaser.transform.localPosition = new Vector3 (UIadaptation.getXY().x* buttonEaser.transform.localPosition.x, buttonEaser.transform.localPosition.y, 0);
		buttonShare.transform.localPosition = new Vector3 (UIadaptation.getXY().x* buttonShare.transform.localPosition.x, buttonShare.transform.localPosition.y, 0);
	}
	private void onKeyCode(KeyCode kc){
		if (kc == KeyCode.Escape){
			onBack();
		}
	}

	private void init(){
		penColorDown.GetComponent<tk2dSprite>().color=Color.blue;
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void change(){
		Messenger.Broadcast<Color>("color",Color.red);
		Messenger.Broadcast<colorPenTye>("colorPenTye",colorPenTye.Pen);
	}

	private void onBack(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickColorButton","1");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		// The first back press opens the share panel with init 1 and sets the flag; only a later
		// press loads "selectColor".
		if(!Exchange.HaveSave){
			Exchange.HaveSave = true;
			onShareAuto();
		}else{
			Application.LoadLevel("selectColor");
		}
	}
	private void onPen(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickColorButton","2");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		// Leaving stamp mode reverses the slide done by onPic (pic panel down, colour panel up by
		// 1.5) and tells panel_ban the paint type is 0 again.
		if(paintType==1){
			paintType=0;
			Messenger.Broadcast<bool>("pause",true);
			panel_ban.SendMessage("onChangePaintType",paintType);
			GameObject temp = (GameObject)Instantiate(panel_pen);
			temp.SendMessage("init",pt);
			panel_downPic.transform.DOLocalMoveY(panel_downPic.transform.localPosition.y-1.5f,0.2f);
			panel_downColor.transform.DOLocalMoveY(panel_downColor.transform.localPosition.y+1.5f,0.2f);
		}else{
			Messenger.Broadcast<bool>("pause",true);
			GameObject temp = (GameObject)Instantiate(panel_pen);
			temp.SendMessage("init",pt);
		}
	}
	private void onPic(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickColorButton","3");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		// Already in stamp mode, so the panels are not slid a second time.
		if(paintType==1){
			return;
		}else{
			paintType=1;
			Messenger.Broadcast<bool>("pause",true);
			panel_ban.SendMessage("onChangePaintType",paintType);
			// Input stays locked and the scene paused until the 0.2 s slide finishes; the
			// OnComplete callback undoes both.
			LockScreen.getInstance().lockAll();
			panel_downPic.transform.DOLocalMoveY(panel_downPic.transform.localPosition.y+1.5f,0.2f);
			panel_downColor.transform.DOLocalMoveY(panel_downColor.transform.localPosition.y-1.5f,0.2f).OnComplete(delegate() {
				Messenger.Broadcast<bool>("pause",false);
				LockScreen.getInstance().unlockAll();
			});
		}
	}
	private void onEaser(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickColorButton","4");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		panel_ban.SendMessage("onEaser");
	}
	private void onShareAuto(){
		// 1 marks the share as coming from the colouring scene, while the drawing toolbar uses 2.
		Exchange.shareCreateBy = 1;
		Messenger.Broadcast<bool>("pause",true);
		GameObject temp = (GameObject)Instantiate(panel_share);
		temp.SendMessage("init",1);
	}
	private void onShare(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickColorButton","5");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		Exchange.shareCreateBy = 1;
		Messenger.Broadcast<bool>("pause",true);
		Instantiate(panel_share);
	}
	private void onChangeColor(Color c){
		currentColor = c;
		// Only the lower indicator sprite carries the pen colour.
		penColorDown.GetComponent<tk2dSprite>().color=c;
	}
	private void onChangePen(colorPenTye _pt){
		pt = _pt;
		// Crayon has its own pair of indicator sprites and every other pen type shares the second
		// pair; both branches reapply the stored colour to the new down sprite.
		if(pt==colorPenTye.Crayon){
			penColorUp.GetComponent<tk2dSprite>().SetSprite("coloring_szbic");
			penColorDown.GetComponent<tk2dSprite>().SetSprite("coloring_szbicd");
			penColorDown.GetComponent<tk2dSprite>().color=currentColor;
		}else{
			penColorUp.GetComponent<tk2dSprite>().SetSprite("coloring_lbbic");
			penColorDown.GetComponent<tk2dSprite>().SetSprite("coloring_lbbicd");
			penColorDown.GetComponent<tk2dSprite>().color=currentColor;
		}
	}
	private void onChangePic(string _name){
		picName = _name;
		pic.GetComponent<tk2dSprite>().SetSprite(_name);
	}
}
