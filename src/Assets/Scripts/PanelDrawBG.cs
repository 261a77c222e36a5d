/*
 * Background chooser for the drawing screen with two tabs: plain colors (type 1) and background
 * pictures (type 2). init picks the tab. Every tab switch and every pick broadcasts "bg" as (type,
 * color, sprite name) and stores the choice in Exchange, so the tab can restore its marker later.
 * A pick also closes the panel: the key receiver goes to panel_top, "pause" is lifted and
 * "destroy" is sent to this object.
 */
using UnityEngine;

public class PanelDrawBG : MonoBehaviour 
{
	public GameObject[] buttonPure;
	public GameObject[] buttonBG;

	public GameObject buttonPureTop;
	public GameObject buttonBGTop;
	public GameObject buttonExTop;

	public GameObject panelPure;
	public GameObject panelBG;

	public GameObject pureSelect;
	public GameObject bgSelect;

	public GameObject buttonClose;

	/// <summary>
	/// 1 means the plain-color tab; init treats every other value as the picture tab.
	/// </summary>
	private int BGType = 1;
	private float deltaTime = 0;
	private bool isButtonAnimation = false;

	// Use this for initialization
	void Start () 
	{
		setCurrentGO();

		UIAlignment();

		buttonClose.SetActive(false);
	}

	private void setCurrentGO()
	{
		keyMonitor.getInstance ().CurrentReceiver = this.gameObject;
	}

	private void onKeyCode (KeyCode kc)
	{
		if (kc == KeyCode.Escape) 
		{
			onClose();
		}
	}

	private void UIAlignment()
	{
		this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x * UIadaptation.getOnly(),this.gameObject.transform.localScale.y * UIadaptation.getOnly(),1);
		
		// Dividing by the factor keeps the collider at 6.4 by 9.6 in the parent's units when the
		// starting scale is 1; a factor of 2 gives a local 3.2 by 4.8.
		this.gameObject.GetComponent<BoxCollider>().size = new Vector3(6.4f / UIadaptation.getOnly(),9.6f / UIadaptation.getOnly(),0.1f);
	}

	private void panelAnimationOver()
	{
		isButtonAnimation = true;
	}

	void Update()
	{
		// The close button stays hidden until panelAnimationOver sets the flag and the getTime(0,
		// 1) wait has passed; clearing the flag makes this fire once.
		if (isButtonAnimation) 
		{
			deltaTime += Time.deltaTime;
			
			if (deltaTime >= ButtonAnimationSys.getInstance().getTime(0f, 1f)) 
			{
				buttonClose.SetActive(true);
				
				isButtonAnimation = false;
			}
		}
	}

	public void init(int t)
	{
		BGType = t;

		if (BGType == 1) 
		{
			onButtonPureTop();
		}
		else
		{
			onButtonBGTop();
		}
	}

	void OnEnable()
	{
		for (int i = 0; i <= buttonPure.Length - 1;i++ ) 
		{
			buttonPure[i].GetComponent<tk2dButton>().ButtonPressedEvent += onButtonPure;
		}

		for (int i = 0; i <= buttonBG.Length - 1;i++ ) 
		{
			buttonBG[i].GetComponent<tk2dButton>().ButtonPressedEvent += onButtonBG;
		}
	}

	void OnDisable()
	{
		for (int i = 0; i <= buttonPure.Length - 1;i++ ) 
		{
			buttonPure[i].GetComponent<tk2dButton>().ButtonPressedEvent -= onButtonPure;
		}

		for (int i = 0; i <= buttonBG.Length - 1;i++ ) 
		{
			buttonBG[i].GetComponent<tk2dButton>().ButtonPressedEvent -= onButtonBG;
		}
	}

	private void onButtonPure(tk2dButton source)
	{
		// The button name after its first character must parse as an integer, so "c12" gives 12;
		// otherwise int.Parse throws before the pick is applied.
		int i = int.Parse(source.gameObject.name.Substring(1,source.gameObject.name.Length - 1));

		pureSelect.transform.position = source.transform.position;

		Exchange.drawSavePure = source.GetComponent<tk2dSprite>().color;

		// Type 1 carries the color and an empty sprite name; onButtonBG sends type 2 with white
		// and the sprite name.
		Messenger.Broadcast<int,Color,string>("bg",1,Exchange.drawSavePure,string.Empty);

		onClose();
	}

	private void onButtonBG(tk2dButton source)
	{
		int i = int.Parse(source.gameObject.name.Substring(1,source.gameObject.name.Length - 1));

		bgSelect.transform.position = source.transform.position;

		Exchange.drawSaveBG = source.GetComponent<tk2dSprite>().CurrentSprite.name;

		Messenger.Broadcast<int,Color,string>("bg",2,Color.white,Exchange.drawSaveBG);

		onClose();
	}

	private void onClose()
	{
		GameObject panelTop = GameObject.Find("panel_top");	
		
		keyMonitor.getInstance ().CurrentReceiver = panelTop;
		
		Messenger.Broadcast<bool>("pause",false);

		// Needs a receiver method named destroy on this GameObject; with SendMessage's default
		// options a missing one is reported as an error.
		this.gameObject.SendMessage("destroy");
	}

	private void onButtonPureTop()
	{
		InteractionControl.getInstance().sendMessages("UTAclickButton", "clickDrawBgButton", "1");

		panelPure.SetActive(true);
		panelBG.SetActive(false);

		// The active tab's top button has its mesh hidden and the other tab's button is shown.
		buttonPureTop.GetComponent<MeshRenderer>().enabled = false;
		buttonBGTop.GetComponent<MeshRenderer>().enabled = true;

		for (int i = 0;i <= buttonPure.Length - 1;i++) 
		{
			if(Exchange.drawSavePure.Equals(buttonPure[i].GetComponent<tk2dSprite>().color))
			{
				pureSelect.transform.position = buttonPure[i].transform.position;

				break;
			}
		}

		// Rebroadcasting the saved choice means switching tabs alone changes the background, even
		// without a new pick.
		Messenger.Broadcast<int,Color,string>("bg",1,Exchange.drawSavePure,string.Empty);
	}

	private void onButtonBGTop()
	{
		InteractionControl.getInstance().sendMessages("UTAclickButton", "clickDrawBgButton", "2");

		panelPure.SetActive(false);
		panelBG.SetActive(true);

		buttonPureTop.GetComponent<MeshRenderer>().enabled = true;
		buttonBGTop.GetComponent<MeshRenderer>().enabled = false;

		for (int i = 0;i <= buttonBG.Length - 1;i++) 
		{
			if(Exchange.drawSaveBG.Equals(buttonBG[i].GetComponent<tk2dSprite>().CurrentSprite.name))
			{
				bgSelect.transform.position = buttonBG[i].transform.position;
				
				break;
			}
		}

		Messenger.Broadcast<int,Color,string>("bg",2,Color.white,Exchange.drawSaveBG);
	}
}
