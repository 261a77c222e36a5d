/*
 * Runs a pen-picker panel that shows a grid of colour swatches for one pen type at a time, lets
 * the user switch type or pick a swatch, and drags a slider that sets the size fraction stored in
 * Exchange.penPer. init places the slider and paints each type tab's preview from colours saved in
 * Exchange, then calls the handler for the starting type. That handler redraws the grid and
 * broadcasts "changeDrawPen" for the saved swatch. onChangeDrawPen receives that message and
 * writes the colours into the tab previews and Exchange. Picking a swatch saves its index and
 * colour, broadcasts it, and closes the panel, which unpauses and hands key input back to
 * "panel_top".
 */
using UnityEngine;

public class PanelDrawPen : MonoBehaviour {
	/// <summary>
	/// One tab per pen type: the current type's tab has its MeshRenderer turned off, and its child
	/// "p2" (plus "p3" on the double tab) shows the saved preview colour.
	/// </summary>
	public GameObject buttonSingle;
	public GameObject buttonDouble;
	public GameObject buttonLight;
	public GameObject buttonColor;
	public GameObject buttonSingle2;
	public GameObject colorLight;
	/// <summary>
	/// Swatch grid; after its first six characters, each element's name must end in its 1-based
	/// index, which onButton parses, and each needs a tk2dButton, a tk2dSprite and children "p" and
	/// "p2".
	/// </summary>
	public GameObject[] button;
	public GameObject slider;
	public GameObject title;
	
	/// <summary>
	/// Seconds counted since panelAnimationOver; once it reaches the ButtonAnimationSys time, the
	/// close button appears.
	/// </summary>
	private float deltaTime;
	private bool isButtonAnimation;//控制功能按钮动画结束标识
	/// <summary>
	/// Chooses the branch onButton takes; init sets it, and so does every "changeDrawPen" message,
	/// including the ones this panel sends.
	/// </summary>
	private PenType currentPenType;

	//保存的颜色
	private int saveSingleColor = 4;
	/// <summary>
	/// These 1-based indices are overwritten in onButton and copied into Exchange; the grid
	/// handlers read the Exchange copies, not these fields.
	/// </summary>
	private int saveSingle2Color = 2;
	private int saveDoubleColor = 4;
	private int saveLightColor = 7;

	public GameObject buttonClose;
	
	/// <summary>
	/// True from a mouse-down on the collider named "slider" until any mouse-up, so a drag
	/// continues even after the cursor leaves the handle.
	/// </summary>
	private bool isSlider;

	/// <summary>
	/// Last size fraction computed by updateSlider, in the range 0 to 1.
	/// </summary>
	private float penR;
	
	void Start(){
		setCurrentGO();
		UIAlignment();
		// Start adds this listener, and OnDisable removes it.
		Messenger.AddListener<PenType,Color,Color>("changeDrawPen",onChangeDrawPen);

		// Stays hidden until the panel animation time has passed (see Update).
		buttonClose.SetActive(false);
	}
	
	public void init(PenType pt){
		//编辑蜡笔部分
		Vector3 vec;
		// Inverse of the mapping in updateSlider: fraction 0 gives x -1.94, 1 gives 0.963, and 0.5
		// gives -1.94 + 1.4515 = -0.4885.
		vec.x = Exchange.penPer*2.903f + -1.94f;
		vec.y = slider.transform.localPosition.y;
		vec.z = 0;
		slider.transform.localPosition = vec;
		
		//单根蜡笔颜色初始化
		buttonSingle.transform.FindChild("p2").GetComponent<tk2dSprite>().color = Exchange.drawSaveColorSingleC;
		
		//多根蜡笔颜色初始化
		buttonSingle2.transform.FindChild("p2").GetComponent<tk2dSprite>().color = Exchange.drawSaveColorSingle2C;

		//双色蜡笔颜色初始化
		buttonDouble.transform.FindChild("p3").GetComponent<tk2dSprite>().color = Exchange.drawSaveColorDoubleCIner;
		buttonDouble.transform.FindChild("p2").GetComponent<tk2dSprite>().color = Exchange.drawSaveColorDoubleCOuter;
		
		//异光蜡笔颜色初始化
		buttonLight.transform.FindChild("p2").GetComponent<tk2dSprite>().color = Exchange.drawSaveColorLightC;
		
		// Only the five listed types have a branch; any other value leaves the grid as it is and
		// broadcasts nothing.
		currentPenType = pt;
		if(currentPenType==PenType.Single){
			onSingle();
		}
		else if(currentPenType==PenType.Single2){
			onSingle2();
		}
		else if(currentPenType==PenType.Light){
			onLight();
		}
		else if(currentPenType==PenType.Double){
			onDouble();
		}
		else if(currentPenType==PenType.Color){
			onColor();
		}
	}

	void Update(){
		if(isButtonAnimation){
			deltaTime += Time.deltaTime;
			// The timer only runs after panelAnimationOver sets the flag, and the flag is cleared
			// so the close button is shown once.
			if(deltaTime>=ButtonAnimationSys.getInstance().getTime(0f,1f)){
				buttonClose.SetActive(true);
				isButtonAnimation = false;
			}
		}

		if(Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit)){
				// A drag starts only when the first collider hit is named exactly "slider"; hits
				// on anything else are ignored.
				if(hit.collider.gameObject.name.Equals("slider")){
					isSlider = true;
				}
			}
		}
		
		if(Input.GetMouseButtonUp(0)){
			isSlider = false;
		}
		
		if(isSlider){
			updateSlider();
		}
	}

	void setCurrentGO(){
		// Routes key input to this panel; onClose hands it back to "panel_top".
		keyMonitor.getInstance().CurrentReceiver = gameObject;
	}
	
	/// <summary>
	/// This method is private and not called within the class, so it is reached by name the way
	/// Unity messages are; Escape closes the panel without changing the selection.
	/// </summary>
	void onKeyCode(KeyCode kc){
		if(kc==KeyCode.Escape){
			onClose();
		}
	}
	
	void UIAlignment(){
		// Scales the panel by the adaptation factor and divides the collider by the same factor,
		// so the collider keeps a 6.4 by 9.6 extent relative to the unscaled panel; with a factor
		// of 2, the size becomes 3.2 by 4.8.
		gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x*UIadaptation.getOnly(),gameObject.transform.localScale.y*UIadaptation.getOnly(),1f);
		gameObject.GetComponent<BoxCollider>().size = new Vector3(6.4f/UIadaptation.getOnly(),9.6f/UIadaptation.getOnly(),0.1f);
	}
	
	void panelAnimationOver(){
		isButtonAnimation = true;
	}

	void OnEnable(){
		for (int i=0; i<=button.Length-1; i++){
			// Every swatch press goes to onButton; OnDisable removes these handlers.
			button[i].GetComponent<tk2dButton>().ButtonPressedEvent += onButton;
		}
	}
	
	void onButton(tk2dButton source){
		Color color;
		if(currentPenType==PenType.Single){
			color = source.transform.FindChild("p").GetComponent<tk2dSprite>().color;
			// Resets the swatch at the previously saved index. That index must lie between 1 and
			// button.Length, or the array access throws.
			button[Exchange.drawSaveColorSingle-1].GetComponent<tk2dSprite>().SetSprite("draw_xzd1");
			source.GetComponent<tk2dSprite>().SetSprite("draw_xjd");
			// For a swatch whose name has six leading characters and then "3", this parses 3,
			// which is saved as the 1-based index of button[2].
			saveSingleColor = int.Parse(source.gameObject.name.Substring(6, source.gameObject.name.Length-6));//从命名中截取出序列号来，下标6到结尾
			Exchange.drawSaveColorSingle = saveSingleColor;
			Exchange.drawSaveColorSingleC = color;
			
			// onChangeDrawPen also receives this broadcast and paints the same colour into the
			// type tab's preview.
			Messenger.Broadcast<PenType,Color,Color>("changeDrawPen",currentPenType,color,Color.white);
			
			onClose();
		}
		else if(currentPenType==PenType.Single2){
			color = source.transform.FindChild("p").GetComponent<tk2dSprite>().color;
			button[Exchange.drawSaveColorSingle2-1].GetComponent<tk2dSprite>().SetSprite("draw_xzd1");
			source.GetComponent<tk2dSprite>().SetSprite("draw_xjd");
			saveSingle2Color = int.Parse(source.gameObject.name.Substring(6, source.gameObject.name.Length-6));
			Exchange.drawSaveColorSingle2 = saveSingle2Color;
			Exchange.drawSaveColorSingle2C = color;
			
			Messenger.Broadcast<PenType,Color,Color>("changeDrawPen",currentPenType,color,Color.white);
			
			onClose();
		}
		else if(currentPenType==PenType.Light){
			color = source.transform.FindChild("p").GetComponent<tk2dSprite>().color;
			button[Exchange.drawSaveColorLight-1].GetComponent<tk2dSprite>().SetSprite("draw_xzd1");
			source.GetComponent<tk2dSprite>().SetSprite("draw_xjd");
			saveLightColor = int.Parse(source.gameObject.name.Substring(6, source.gameObject.name.Length-6));
			Exchange.drawSaveColorLight = saveLightColor;
			Exchange.drawSaveColorLightC = color;
			
			Messenger.Broadcast<PenType,Color,Color>("changeDrawPen",currentPenType,color,Color.white);
			
			onClose();
		}
		else if(currentPenType==PenType.Double){
			// A double pen carries two colours: "p" is saved as the inner colour and "p2" as the
			// outer.
			color = source.transform.FindChild("p").GetComponent<tk2dSprite>().color;
			Color color2 = source.transform.FindChild("p2").GetComponent<tk2dSprite>().color;
			button[Exchange.drawSaveColorDouble-1].GetComponent<tk2dSprite>().SetSprite("draw_xzd1");
			source.GetComponent<tk2dSprite>().SetSprite("draw_xjd");
			saveDoubleColor = int.Parse(source.gameObject.name.Substring(6, source.gameObject.name.Length-6));
			Exchange.drawSaveColorDouble = saveDoubleColor;
			Exchange.drawSaveColorDoubleCIner = color;
			Exchange.drawSaveColorDoubleCOuter = color2;
			
			Messenger.Broadcast<PenType,Color,Color>("changeDrawPen",currentPenType,color,color2);
			
			onClose();
		}
	}
	
	void OnDisable(){
		for (int i=0; i<=button.Length-1; i++){
			button[i].GetComponent<tk2dButton>().ButtonPressedEvent -= onButton;
		}
		// Only Start adds this listener, so it is not added again if the panel is later
		// re-enabled.
		Messenger.RemoveListener<PenType,Color,Color>("changeDrawPen",onChangeDrawPen);
	}
	
	void onSingle(){
		// Each type handler sends its own code: Single 1, Light 2, Double 3, Single2 4, Color 5.
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickDrawPenTypeButton","1");//界面交互统计
		
		title.GetComponent<tk2dSprite>().SetSprite("titleQB");
		
		// Only the tab for the chosen type is hidden; the other four are shown.
		buttonSingle.GetComponent<MeshRenderer>().enabled = false;
		buttonSingle2.GetComponent<MeshRenderer>().enabled = true;
		buttonLight.GetComponent<MeshRenderer>().enabled = true;
		buttonDouble.GetComponent<MeshRenderer>().enabled = true;
		buttonColor.GetComponent<MeshRenderer>().enabled = true;
		
		for (int i=0; i<=button.Length-1; i++){
			button[i].SetActive(true);
			button[i].transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("draw_qbbc");
			// Zero scale hides the second colour layer, which only onDouble shows.
			button[i].transform.FindChild("p2").localScale = Vector3.zero;
			// The saved index is 1-based. If it matches no swatch, none is highlighted and nothing
			// is broadcast.
			if(Exchange.drawSaveColorSingle-1==i){
				Color c = button[i].transform.FindChild("p").GetComponent<tk2dSprite>().color;
				button[i].GetComponent<tk2dSprite>().SetSprite("draw_xjd");
				Messenger.Broadcast<PenType,Color,Color>("changeDrawPen",PenType.Single,c,Color.white);
			}
			else{
				button[i].GetComponent<tk2dSprite>().SetSprite("draw_xzd1");
			}
		}
		
		colorLight.SetActive(false);
	}
	
	void onSingle2(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickDrawPenTypeButton","4");//界面交互统计
		
		title.GetComponent<tk2dSprite>().SetSprite("titleFB");
		
		buttonSingle.GetComponent<MeshRenderer>().enabled = true;
		buttonSingle2.GetComponent<MeshRenderer>().enabled = false;
		buttonLight.GetComponent<MeshRenderer>().enabled = true;
		buttonDouble.GetComponent<MeshRenderer>().enabled = true;
		buttonColor.GetComponent<MeshRenderer>().enabled = true;

		for (int i=0; i<=button.Length-1; i++){
			button[i].SetActive(true);
			button[i].transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("draw_fbbc");
			button[i].transform.FindChild("p2").localScale = Vector3.zero;
			if(Exchange.drawSaveColorSingle2-1==i){
				Color c = button[i].transform.FindChild("p").GetComponent<tk2dSprite>().color;
				button[i].GetComponent<tk2dSprite>().SetSprite("draw_xjd");
				Messenger.Broadcast<PenType,Color,Color>("changeDrawPen",PenType.Single2,c,Color.white);
			}
			else{
				button[i].GetComponent<tk2dSprite>().SetSprite("draw_xzd1");
			}
		}
		
		colorLight.SetActive(false);
	}
	
	void onLight(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickDrawPenTypeButton","2");//界面交互统计
		
		title.GetComponent<tk2dSprite>().SetSprite("titleYGB");
		
		buttonSingle.GetComponent<MeshRenderer>().enabled = true;
		buttonSingle2.GetComponent<MeshRenderer>().enabled = true;
		buttonLight.GetComponent<MeshRenderer>().enabled = false;
		buttonDouble.GetComponent<MeshRenderer>().enabled = true;
		buttonColor.GetComponent<MeshRenderer>().enabled = true;
		
		for (int i=0; i<=button.Length-1; i++){
			button[i].SetActive(true);
			button[i].transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("draw_scb");
			button[i].transform.FindChild("p2").localScale = Vector3.zero;
			if(Exchange.drawSaveColorLight-1==i){
				Color c = button[i].transform.FindChild("p").GetComponent<tk2dSprite>().color;
				button[i].GetComponent<tk2dSprite>().SetSprite("draw_xjd");
				Messenger.Broadcast<PenType,Color,Color>("changeDrawPen",PenType.Light,c,Color.white);
			}
			else{
				button[i].GetComponent<tk2dSprite>().SetSprite("draw_xzd1");
			}
		}
		
		colorLight.SetActive(false);
	}
	
	/// <summary>
	/// The colour pen uses no swatches. The grid is deactivated, so onButton, which has no Color
	/// branch, cannot fire. White is broadcast for both colours, and onChangeDrawPen leaves every
	/// tab preview unchanged for this type.
	/// </summary>
	void onColor(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickDrawPenTypeButton","5");//界面交互统计
		
		title.GetComponent<tk2dSprite>().SetSprite("titleCHB");
		
		buttonSingle.GetComponent<MeshRenderer>().enabled = true;
		buttonSingle2.GetComponent<MeshRenderer>().enabled = true;
		buttonLight.GetComponent<MeshRenderer>().enabled = true;
		buttonDouble.GetComponent<MeshRenderer>().enabled = true;
		buttonColor.GetComponent<MeshRenderer>().enabled = false;
		
		for (int i=0; i<=button.Length-1; i++){
			button[i].SetActive(false);
		}
		
		Messenger.Broadcast<PenType,Color,Color>("changeDrawPen",PenType.Color,Color.white,Color.white);

		colorLight.SetActive(true);
	}
	
	void onDouble(){
		InteractionControl.getInstance().sendMessages("UTAclickButton","clickDrawPenTypeButton","3");//界面交互统计
		
		title.GetComponent<tk2dSprite>().SetSprite("titleSSB");
		
		buttonSingle.GetComponent<MeshRenderer>().enabled = true;
		buttonSingle2.GetComponent<MeshRenderer>().enabled = true;
		buttonLight.GetComponent<MeshRenderer>().enabled = true;
		buttonDouble.GetComponent<MeshRenderer>().enabled = false;
		buttonColor.GetComponent<MeshRenderer>().enabled = true;
		
		for (int i=0; i<=button.Length-1; i++){
			button[i].SetActive(true);
			button[i].transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("draw_sscb1");
			// Restores the second colour layer that the other type handlers scale to zero.
			button[i].transform.FindChild("p2").localScale = new Vector3(1f,1f,1f);
			if(Exchange.drawSaveColorDouble-1==i){
				Color c = button[i].transform.FindChild("p").GetComponent<tk2dSprite>().color;
				Color c2 = button[i].transform.FindChild("p2").GetComponent<tk2dSprite>().color;
				button[i].GetComponent<tk2dSprite>().SetSprite("draw_xjd");
				Messenger.Broadcast<PenType,Color,Color>("changeDrawPen",PenType.Double,c,c2);
			}
			else{
				button[i].GetComponent<tk2dSprite>().SetSprite("draw_xzd1");
			}
		}
		
		colorLight.SetActive(false);
	}
	
	/// <summary>
	/// Receives every "changeDrawPen" broadcast, both from this panel and from other senders, and
	/// adopts the sender's pen type. c2 is used only for Double.
	/// </summary>
	void onChangeDrawPen(PenType pt, Color c1, Color c2){
		currentPenType = pt;
		if(currentPenType==PenType.Single){
			buttonSingle.transform.FindChild("p2").gameObject.GetComponent<tk2dSprite>().color = c1;
			Exchange.drawSaveColorSingleC = c1;
		}
		else if(currentPenType==PenType.Single2){
			buttonSingle2.transform.FindChild("p2").gameObject.GetComponent<tk2dSprite>().color = c1;
			Exchange.drawSaveColorSingle2C = c1;
		}
		else if(currentPenType==PenType.Double){
			buttonDouble.transform.FindChild("p3").gameObject.GetComponent<tk2dSprite>().color = c1;
			buttonDouble.transform.FindChild("p2").gameObject.GetComponent<tk2dSprite>().color = c2;
			Exchange.drawSaveColorDoubleCIner = c1;
			Exchange.drawSaveColorDoubleCOuter = c2;
		}
		else if(currentPenType==PenType.Light){
			buttonLight.transform.FindChild("p2").gameObject.GetComponent<tk2dSprite>().color = c1;
			Exchange.drawSaveColorLightC = c1;
		}
	}
	
	void onClose() {
		GameObject panelTop = GameObject.Find("panel_top");
		keyMonitor.getInstance().CurrentReceiver = panelTop;
		
		Messenger.Broadcast<bool>("pause",false);

		// Sends the current slider fraction, so any size change made while the panel was open is
		// published on close.
		Messenger.Broadcast<float>("penR",Exchange.penPer);
		
		// SendMessage by default needs a "destroy" receiver on this object.
		gameObject.SendMessage("destroy");
	}
	
	void updateSlider(){
		// Dividing by the adaptation factor turns world units into panel-local units, matching the
		// localPosition that init writes.
		Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);//屏幕到地图
		pos.z = 0;
		pos = pos/UIadaptation.getOnly();
		// The handle moves only along x, so y is pinned to the track height.
		if(pos.y!=-2.25f){
			pos.y=-2.25f;
		}
		// Clamping x to the track keeps the fraction computed below between 0 and 1.
		if(pos.x<-1.94f){
			pos.x = -1.94f;
		}
		if(pos.x>0.963f){
			pos.x = 0.963f;
		}
		slider.transform.localPosition = pos;
		// Example: x = 0 gives (0 + 1.94) / 2.903 ≈ 0.668.
		penR = (pos.x-(-1.94f))/2.903f;
		Exchange.penPer = penR;
	}
}
