/*
 * Drives the top toolbar of the drawing scene. Start scales the whole toolbar by the screen
 * factor, asks panel_ban to recalculate, subscribes to the "pic", "bg" and "changeDrawPen"
 * broadcasts and registers as the back-key receiver. Each tool handler reports a click, plays the
 * button sound when effects are on and hides the chosen tool's button while showing the others.
 * Most handlers also broadcast "pause" before opening a popup. The listeners keep the pen
 * indicator, stamp preview and background layers in step with what the popups broadcast. Back
 * opens the share panel once per visit and goes "home" on the next press.
 */
using UnityEngine;

public class PanelTopDraw : MonoBehaviour {
	public GameObject buttonBack;
	public GameObject buttonPen;
	public GameObject buttonPic;
	public GameObject buttonEaser;
	public GameObject buttonBG;
	public GameObject buttonShare;
	public GameObject panel_drawPen;
	public GameObject panel_pic;
	public GameObject panel_bg;
	public GameObject panel_share;
	public GameObject penColorUp;
	public GameObject penColorDown;
	public GameObject penColorDown2;
	public GameObject panel_staticBG;
	public GameObject panel_pureBG;
	public GameObject panel_ban;
	public GameObject pic;

	/// <summary>
	/// Last pen other than the eraser; onChangeDrawPen skips Easer, so picking the eraser never
	/// overwrites it.
	/// </summary>
	private PenType currentPenType = PenType.Single1;
	/// <summary>
	/// 1 selects the plain tinted background and any other value the static sprite background; it
	/// is passed to each new background panel.
	/// </summary>
	private int BGType =1;
	private int BGid = 1;
	private Color currentColor = Color.red;
	private string picName = "stamp_1";
	// Use this for initialization
	void Start () {
		Exchange.HaveSave = false;
		UIAlignment ();
		Messenger.AddListener<string> ("pic", onChangePic);
		Messenger.AddListener<int,Color,string> ("bg", onChangeBg);
		Messenger.AddListener<PenType,Color,Color> ("changeDrawPen", onChangeDrawPen);
		setCurrentGO ();
		init ();
		InteractionControl.getInstance().sendMessages("UTAshowTableScreen",string.Empty);
	}
	
	private void setCurrentGO(){
		keyMonitor.getInstance ().CurrentReceiver = this.gameObject;
	}
	private void UIAlignment(){
		this.gameObject.transform.localScale = new Vector3 (UIadaptation.getOnly() * this.gameObject.transform.localScale.x, UIadaptation.getOnly() * this.gameObject.transform.localScale.y, 1);
		// Sent only after the toolbar's scale has been changed above.
		panel_ban.SendMessage("calc");
	}
	private void init(){
		// Shows the starting pen in the colour kept in Exchange.drawSaveColorSingleC; the second
		// colour is read only for Double.
		onChangeDrawPen (currentPenType,Exchange.drawSaveColorSingleC, Color.white);
	}
	
	private void onKeyCode(KeyCode kc){
		if (kc == KeyCode.Escape){
			onBack();
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
	
	private void change(){
		Messenger.Broadcast<Color>("color",Color.red);
		Messenger.Broadcast<colorPenTye>("colorPenTye",colorPenTye.Pen);
	}
	
	private void onBack(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickDrawButton","1");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		// The return stops the scene from loading while the share panel opens; the next back
		// press, with HaveSave set, goes home.
		if (!Exchange.HaveSave) {
			Exchange.HaveSave = true;
			onShareAuto ();
			return;
		}
		Application.LoadLevel ("home");
	}
	private void onPen(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickDrawButton","2");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		// Hiding the pressed tool's renderer and showing the other two marks which tool is active.
		buttonPic.GetComponent<MeshRenderer> ().enabled = true;
		buttonEaser.GetComponent<MeshRenderer> ().enabled = true;
		buttonPen.GetComponent<MeshRenderer> ().enabled = false;
		Messenger.Broadcast<bool>("pause",true);
		GameObject temp = (GameObject)Instantiate(panel_drawPen);
		temp.GetComponent<PanelDrawPen>().init(currentPenType);
	}
	private void onPic(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickDrawButton","3");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		buttonPen.GetComponent<MeshRenderer> ().enabled = true;
		buttonEaser.GetComponent<MeshRenderer> ().enabled = true;
		buttonPic.GetComponent<MeshRenderer> ().enabled = false;
		// Rebroadcasting the current name also reaches this object's own onChangePic and any other
		// "pic" listener before the panel opens.
		Messenger.Broadcast<string>("pic",picName);
		Messenger.Broadcast<bool>("pause",true);
		GameObject temp = (GameObject)Instantiate(panel_pic);
		temp.GetComponent<PanelDrawPic>().init(picName);
	}
	private void onEaser(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickDrawButton","4");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		buttonPen.GetComponent<MeshRenderer> ().enabled = true;
		buttonPic.GetComponent<MeshRenderer> ().enabled = true;
		buttonEaser.GetComponent<MeshRenderer> ().enabled = false;
		// onChangeDrawPen ignores Easer, so the pen indicator keeps showing the last real pen
		// while erasing.
		Messenger.Broadcast<PenType,Color,Color>("changeDrawPen",PenType.Easer,Color.white,Color.white);
	}
	private void onBG(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickDrawButton","5");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		Messenger.Broadcast<bool>("pause",true);
		GameObject temp = (GameObject)Instantiate(panel_bg);
		temp.GetComponent<PanelDrawBG>().init(BGType);
	}
	private void onShareAuto(){
		// 2 marks the share as coming from the drawing scene.
		Exchange.shareCreateBy = 2;
		Messenger.Broadcast<bool>("pause",true);
		GameObject temp = (GameObject)Instantiate(panel_share);
		temp.SendMessage("init",2);
	}

	private void onShare(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickDrawButton","5");
		if (UserData.getInstance ().EffectSound >= 1) {
			AudioManagerScript.getInstance ().playButton ();
		}
		Exchange.shareCreateBy = 2;
		Messenger.Broadcast<bool>("pause",true);
		Instantiate(panel_share);
	}

	void OnEnable(){
	}

	private void onChangeBg(int t, Color c, string id){
		BGType = t;
		// Only one background layer is active at a time: type 1 tints the plain layer with c, and
		// any other type shows sprite id on the static layer.
		if(BGType==1){
			panel_staticBG.SetActive(false);
			panel_pureBG.SetActive(true);
			panel_pureBG.GetComponent<tk2dSprite>().color = c;
		}else{
			panel_staticBG.SetActive(true);
			panel_pureBG.SetActive(false);
			panel_staticBG.GetComponent<tk2dSprite>().SetSprite(id);
		}
	}
	private void onChangePic(string _name){
		picName = _name;
		pic.GetComponent<tk2dSprite>().SetSprite(_name);
	}
	private void onChangeDrawPen(PenType pt, Color c1,Color c2){
		if(pt==PenType.Easer)
			return;
		currentPenType = pt;
		if(currentPenType == PenType.Single1){
			penColorDown2.gameObject.SetActive(false);
			penColorDown.gameObject.SetActive(true);
			penColorDown.GetComponent<tk2dSprite> ().SetSprite ("draw_qbicd");
			penColorDown.GetComponent<tk2dSprite> ().color=c1;
			penColorUp.GetComponent<tk2dSprite> ().SetSprite ("draw_qbic");
		}else if(currentPenType == PenType.Single2){
			penColorDown2.gameObject.SetActive(false);
			penColorDown.gameObject.SetActive(true);
			penColorDown.GetComponent<tk2dSprite> ().SetSprite ("draw_fbicd");
			penColorDown.GetComponent<tk2dSprite> ().color=c1;
			penColorUp.GetComponent<tk2dSprite> ().SetSprite ("draw_fbic");
		}else if(currentPenType == PenType.Double){
			penColorDown2.gameObject.SetActive(true);
			penColorDown.gameObject.SetActive(true);
			penColorDown.GetComponent<tk2dSprite> ().SetSprite ("draw_ssicd1");
			penColorDown.GetComponent<tk2dSprite> ().color=c2;
			penColorDown2.GetComponent<tk2dSprite> ().SetSprite ("draw_ssicd2");
			penColorDown2.GetComponent<tk2dSprite> ().color=c1;
			penColorUp.GetComponent<tk2dSprite> ().SetSprite ("draw_ssic");
		}else if(currentPenType == PenType.Light){
			penColorDown2.gameObject.SetActive(false);
			penColorDown.gameObject.SetActive(true);
			penColorDown.GetComponent<tk2dSprite> ().SetSprite ("draw_ygbicd");
			penColorDown.GetComponent<tk2dSprite> ().color=c1;
			penColorUp.GetComponent<tk2dSprite> ().SetSprite ("draw_ygbic");
		}else if(currentPenType == PenType.Color){
			penColorDown2.gameObject.SetActive(false);
			penColorDown.gameObject.SetActive(false);
			penColorUp.GetComponent<tk2dSprite> ().SetSprite ("draw_sbic");
		}
	}
}
