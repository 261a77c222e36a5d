/*
 * Runs a drawing screen's bottom bar of five pen buttons and a slide-up color palette. Tapping a
 * pen broadcasts its tip color on "color" and raises it. Tapping a swatch broadcasts that color,
 * tints the current pen's tip and toggles the palette through onShowColor, which Escape also
 * calls. While the palette is open it holds the key receiver and the "pause" broadcast, and a
 * "colorPenTye" message swaps the sprites of all five pens.
 */
using UnityEngine;
using DG.Tweening;

public class PanelDown : MonoBehaviour 
{
	public GameObject[] button;
	public GameObject selectColor;
	public GameObject selectPen;
	public GameObject bgColor;
	public GameObject bgPen;
	public GameObject colorButton;

	public GameObject pen1;
	public GameObject pen2;
	public GameObject pen3;
	public GameObject pen4;
	public GameObject pen5;
	/// <summary>
	/// Starts as pen1 and becomes whichever pen onPen last received; its "p" tip is what swatch
	/// taps tint and what the palette matches on opening.
	/// </summary>
	private GameObject currentPen;

	public GameObject panel_top;
	public GameObject box;

	/// <summary>
	/// True while the palette is open or opening; each onShowColor call flips it at once, before
	/// its slide tween finishes.
	/// </summary>
	private bool isShow = false;

	// Use this for initialization
	void Start () 
	{		
		this.gameObject.transform.localScale = new Vector3(UIadaptation.getOnly(),UIadaptation.getOnly(),1);

		currentPen = pen1;

		Messenger.AddListener<colorPenTye>("colorPenTye",onChangePen);
	}

	// Update is called once per frame
	void Update () 
	{
	}

	private void UIAlignment()
	{
		// Multiplies the existing scale instead of replacing it, so calls compound: with a factor
		// of 1.5 already applied in Start, one call here yields 2.25.
		this.gameObject.transform.localScale = new Vector3(UIadaptation.getOnly() * this.gameObject.transform.localScale.x,UIadaptation.getOnly() * this.gameObject.transform.localScale.y,1);
	}

	private void setCurrentGO()
	{
		keyMonitor.getInstance ().CurrentReceiver = this.gameObject;
	}

	void OnEnable()
	{
		for (int i = 0; i <= button.Length - 1;i++ ) 
		{
			button[i].GetComponent<tk2dButton>().ButtonPressedEvent += onButton;
		}

		pen1.GetComponent<tk2dButton>().ButtonPressedEvent += onPen;
		pen2.GetComponent<tk2dButton>().ButtonPressedEvent += onPen;
		pen3.GetComponent<tk2dButton>().ButtonPressedEvent += onPen;
		pen4.GetComponent<tk2dButton>().ButtonPressedEvent += onPen;
		pen5.GetComponent<tk2dButton>().ButtonPressedEvent += onPen;
	}

	private void onButton(tk2dButton source)
	{
		UnityEngine.Color _drawColor = source.transform.FindChild("ge").GetComponent<tk2dSprite>().color;

		Messenger.Broadcast("color",_drawColor);

		selectColor.transform.position = source.transform.position;

		// Tinting the tip means a later onPen on this pen broadcasts the same color again.
		currentPen.transform.FindChild("p").GetComponent<tk2dSprite>().color = _drawColor; 

		// Toggles the palette; a swatch tapped while isShow is true therefore slides it closed.
		onShowColor();
	}

	private void onPen(tk2dButton source)
	{
		UnityEngine.Color _drawColor = source.transform.FindChild("p").GetComponent<tk2dSprite>().color;

		Messenger.Broadcast("color",_drawColor);

		// Every pen is first dropped to the same fixed local Y, with z forced to 0, and only then
		// is the tapped one lifted by 0.31, to -0.0550267. Resetting first keeps repeat taps on
		// one pen from stacking the offset.
		pen1.transform.localPosition = new Vector3(pen1.transform.localPosition.x,-0.3650267f,0f);
		pen2.transform.localPosition = new Vector3(pen2.transform.localPosition.x,-0.3650267f,0f);
		pen3.transform.localPosition = new Vector3(pen3.transform.localPosition.x,-0.3650267f,0f);		
		pen4.transform.localPosition = new Vector3(pen4.transform.localPosition.x,-0.3650267f,0f);		
		pen5.transform.localPosition = new Vector3(pen5.transform.localPosition.x,-0.3650267f,0f);

		currentPen = source.gameObject;

		source.transform.localPosition += new Vector3(0,0.31f,0);

		selectPen.transform.position = source.transform.position;
	}

	private void onShowColor()
	{
		if (!isShow) 
		{
			setCurrentGO();

			isShow = true;

			box.SetActive(true);

			Messenger.Broadcast("pause",true);

			LockScreen.getInstance().lockAll();

			colorButton.transform.localEulerAngles = new Vector3(0,0,180);

			// Moves the swatch marker to the first swatch whose color exactly equals the current
			// pen's tip; with no match the marker keeps its old position.
			for (int i = 0;i <= button.Length - 1;i++) 
			{
				if(button[i].transform.FindChild("ge").GetComponent<tk2dSprite>().color.Equals(currentPen.transform.FindChild("p").GetComponent<tk2dSprite>().color))
				{
					selectColor.transform.position = button[i].transform.position;

					break;
				}
			}

			// Input stays locked for the 0.3 second slide and is unlocked only in the completion
			// callback.
			bgColor.transform.DOLocalMoveY(3.830695f,0.3f).OnComplete(()=>
			{
				LockScreen.getInstance().unlockAll();
			});
		}
		else
		{
			// isShow is cleared immediately, but unpausing, hiding box and handing the key
			// receiver to panel_top wait until the closing slide completes.
			isShow = false;

			LockScreen.getInstance().lockAll();

			colorButton.transform.localEulerAngles = new Vector3(0,0,0);

			bgColor.transform.DOLocalMoveY(-0.7350936f,0.3f).OnComplete(()=>
			{
				LockScreen.getInstance().unlockAll();
				Messenger.Broadcast("pause",false);
				box.SetActive(false);
				keyMonitor.getInstance ().CurrentReceiver = panel_top;
			});
		}
	}

	void OnDisable()
	{
		for (int i = 0; i <= button.Length - 1;i++ ) 
		{
			button[i].GetComponent<tk2dButton>().ButtonPressedEvent -= onButton;
		}

		pen1.GetComponent<tk2dButton>().ButtonPressedEvent -= onPen;
		pen2.GetComponent<tk2dButton>().ButtonPressedEvent -= onPen;
		pen3.GetComponent<tk2dButton>().ButtonPressedEvent -= onPen;
		pen4.GetComponent<tk2dButton>().ButtonPressedEvent -= onPen;
		pen5.GetComponent<tk2dButton>().ButtonPressedEvent -= onPen;
	}

	private void onChangePen(colorPenTye _pt)
	{
		// colorPenTye.solid gives every pen body and "p" tip one sprite pair; any other value
		// gives them the other pair.
		if(_pt == colorPenTye.solid)
		{
			pen1.GetComponent<tk2dSprite>().SetSprite("coloring_suyd");
			pen1.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("coloring_suys");

			pen2.GetComponent<tk2dSprite>().SetSprite("coloring_suyd");
			pen2.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("coloring_suys");

			pen3.GetComponent<tk2dSprite>().SetSprite("coloring_suyd");
			pen3.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("coloring_suys");

			pen4.GetComponent<tk2dSprite>().SetSprite("coloring_suyd");
			pen4.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("coloring_suys");

			pen5.GetComponent<tk2dSprite>().SetSprite("coloring_suyd");
			pen5.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("coloring_suys");
		}
		else
		{
			pen1.GetComponent<tk2dSprite>().SetSprite("coloring_lb");
			pen1.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("coloring_lbd");

			pen2.GetComponent<tk2dSprite>().SetSprite("coloring_lb");
			pen2.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("coloring_lbd");

			pen3.GetComponent<tk2dSprite>().SetSprite("coloring_lb");
			pen3.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("coloring_lbd");

			pen4.GetComponent<tk2dSprite>().SetSprite("coloring_lb");
			pen4.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("coloring_lbd");

			pen5.GetComponent<tk2dSprite>().SetSprite("coloring_lb");
			pen5.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("coloring_lbd");
		}
	}

	private void onKeyCode (KeyCode kc)
	{
		if (kc == KeyCode.Escape) 
		{
			onShowColor();
		}
	}
}
