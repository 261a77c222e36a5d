/*
 * Runs a stamp-picker panel that shows a grid of picture swatches. When the user picks one, it
 * broadcasts that swatch's sprite name on "pic", unpauses, and returns key input to "panel_top".
 * init highlights the swatch whose picture matches a given name.
 */
using UnityEngine;

public class PanelDrawPic : MonoBehaviour {
	private float deltaTime;
	private bool isButtonAnimation;//控制功能按钮动画结束标识
	public GameObject[] button;
	public GameObject buttonClose;

	private string picName = "stamp_1";

	void Start () {
		setCurrentGO();
		UIAlignment();

		buttonClose.SetActive(false);
	}
	
	void setCurrentGO(){
		keyMonitor.getInstance().CurrentReceiver = gameObject;
	}
	
	/// <summary>
	/// This method is private and not called here, so it is reached by name; Escape closes the
	/// panel without sending a "pic" message.
	/// </summary>
	void onKeyCode(KeyCode kc){
		if(kc==KeyCode.Escape){
			onClose();
		}
	}
	
	void UIAlignment(){
		gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x*UIadaptation.getOnly(),gameObject.transform.localScale.y*UIadaptation.getOnly(),1f);
		gameObject.GetComponent<BoxCollider>().size = new Vector3(6.4f/UIadaptation.getOnly(),9.6f/UIadaptation.getOnly(),0.1f);
	}
	
	void panelAnimationOver(){
		isButtonAnimation = true;
	}

	void Update () {
		if(isButtonAnimation){
			deltaTime += Time.deltaTime;
			// The close button appears once the panel animation time has passed after
			// panelAnimationOver.
			if(deltaTime>=ButtonAnimationSys.getInstance().getTime(0f,1f)){
				buttonClose.SetActive(true);
				isButtonAnimation = false;
			}
		}
	}

	void OnEnable(){
		for (int i=0; i<=button.Length-1; i++){
			button[i].GetComponent<tk2dButton>().ButtonPressedEvent += onButton;
		}
	}

	void OnDisable(){
		for (int i=0; i<=button.Length-1; i++){
			button[i].GetComponent<tk2dButton>().ButtonPressedEvent -= onButton;
		}
	}

	public void init(string n){
		for (int i=0; i<=button.Length-1; i++){
			// Only highlights the matching swatch and clears no others; a name that matches
			// nothing changes nothing.
			if(button[i].transform.FindChild("p").GetComponent<tk2dSprite>().CurrentSprite.name.Equals(n)){
				button[i].GetComponent<tk2dSprite>().SetSprite("draw_xjd");
			}
		}
	}

	void onButton(tk2dButton source){
		// The name suffix after six characters is the 1-based swatch index: "…5" selects
		// button[4], whose picture is broadcast.
		int	saveColor = int.Parse(source.gameObject.name.Substring(6, source.gameObject.name.Length-6));
		string selectedPic = button[saveColor-1].transform.FindChild("p").GetComponent<tk2dSprite>().CurrentSprite.name;
		for (int i=0; i<=button.Length-1; i++){
			// Every swatch is reset before the pressed one is highlighted, so only one stays
			// highlighted.
			button[i].GetComponent<tk2dSprite>().SetSprite("draw_xkd");
		}
		source.GetComponent<tk2dSprite>().SetSprite("draw_xjd");
		
		Messenger.Broadcast<string>("pic",selectedPic);
		
		onClose();
	}

	void onClose() {
		GameObject panelTop = GameObject.Find("panel_top");
		keyMonitor.getInstance().CurrentReceiver = panelTop;

		Messenger.Broadcast<bool>("pause",false);
		
		gameObject.SendMessage("destroy");
	}
}
