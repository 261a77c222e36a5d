/*
 * Lets the player choose between pen and crayon. On start it takes key focus, fits itself to the
 * screen and hides its three buttons. After the slide-in sends panelAnimationOver, Update reveals
 * close, pen and crayon one interval apart. A choice shows its marker, broadcasts colorPenTye
 * through Messenger and closes the panel. Closing returns key focus to panel_top, broadcasts pause
 * as false and sends destroy to start the slide-out.
 */
using UnityEngine;

public class PanelPen : MonoBehaviour {

	public GameObject buttonClose;
	public GameObject buttonPen;
	public GameObject buttonCrayon;
	public GameObject buttonSelectPen;
	public GameObject buttonSelectCrayon;

	private float deltaTime;
	private bool isButtonAnimation;

	// Use this for initialization
	void Start () {
		setCurrentGO();
		UIAlignment();
		buttonClose.SetActive(false);
		buttonPen.SetActive(false);
		buttonCrayon.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// deltaTime is only ever increased, so the reveal runs once. With the 0.1 s interval, the
		// buttons appear at 0, 0.1 and 0.2 s.
		if(isButtonAnimation) {
			deltaTime += Time.deltaTime;
			if(deltaTime >= ButtonAnimationSys.getInstance().getTime(0,1)) {
				buttonClose.SetActive(true);
			}
			if(deltaTime >= ButtonAnimationSys.getInstance().getTime(0,2)) {
				buttonPen.SetActive(true);

			}
			if(deltaTime >= ButtonAnimationSys.getInstance().getTime(0,3)) {
				buttonCrayon.SetActive(true);
				isButtonAnimation = false;
			}
		}
	}
	
	void setCurrentGO() {
		keyMonitor.getInstance().CurrentReceiver = this.gameObject;
	}
	
	void onKeyCode( KeyCode kc ){
		if(kc == KeyCode.Escape)
		{
			onClose();
		}
	}

	/// <summary>
	/// Shows the marker for the current type; any value other than Pen selects the crayon marker.
	/// </summary>
	void init(colorPenTye pt) {
		if(pt == colorPenTye.Pen) {
			buttonSelectPen.SetActive(true);
			buttonSelectCrayon.SetActive(false);
		}else{
			buttonSelectPen.SetActive(false);
			buttonSelectCrayon.SetActive(true);
		}
	}

	void UIAlignment () {
		// Scales the panel by the fit factor and divides the collider by it, so the collider spans
		// the 6.4x9.6 design area in world units.
		this.gameObject.transform.localScale = new Vector3(UIadaptation.getOnly(),UIadaptation.getOnly(),1f);
		this.gameObject.GetComponent<BoxCollider>().size = new Vector3(6.4f/UIadaptation.getOnly(), 9.6f/UIadaptation.getOnly(), 0.1f);
	}
	
	void panelAnimationOver() {
		isButtonAnimation = true;
	}
	
	void onPen() {
		InteractionControl.getInstance().sendMessages("UTAclickButton", "clickColorPenTypeButton", "1");
		buttonSelectPen.SetActive(true);
		buttonSelectCrayon.SetActive(false);
		Messenger.Broadcast<colorPenTye>("colorPenTye",colorPenTye.Pen);
		onClose();
	}
	
	void onCrayon() {
		InteractionControl.getInstance().sendMessages("UTAclickButton", "clickColorPenTypeButton", "2");

		buttonSelectPen.SetActive(false);
		buttonSelectCrayon.SetActive(true);
		Messenger.Broadcast<colorPenTye>("colorPenTye",colorPenTye.Crayon);
		onClose();
	}
	
	void onClose(){
		GameObject tp = GameObject.Find("panel_top");
		keyMonitor.getInstance().CurrentReceiver = tp;
		Messenger.Broadcast<bool>("pause",false);
		this.gameObject.SendMessage("destroy");
	}
}
