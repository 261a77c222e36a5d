/*
 * Share panel that captures part of the screen to a PNG and then either saves it or passes it to a
 * share target. Each of the four actions calls PanelMask.unMaskAll, locks input and slides the
 * panel up, then stores its target in t and sends "UTAGetDir" with this GameObject through
 * InteractionControl. getDir(dir) uses the stored t, so it has to follow one of those actions.
 * screenShot reports the choice, works out the capture rectangle and starts CaptureScreenshot,
 * which writes the file, unlocks input and closes the panel. onClose either loads a scene picked
 * by init or sends "destroy".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using copy_and_paste;
using DG.Tweening;
using System;

public class PanelShare : MonoBehaviour 
{
	public GameObject buttonClose;
	public GameObject buttonQQ;
	public GameObject buttonSave;
	public GameObject buttonWeChat;
	public GameObject buttonFriend;
	public GameObject share1;
	public GameObject share2;
	public GameObject share3;
	public GameObject share4;
	public GameObject screenShotGO;

	private float deltaTime = 0;
	private bool isButtonAnimation = false;
	private int t = 0;
	/// <summary>
	/// 0 closes by sending "destroy", 1 loads the selectColor scene and 2 loads home; only init
	/// sets it.
	/// </summary>
	private int isChangeScene = 0;
	
	// Use this for initialization
	void Start () 
	{
		setCurrentGO();
		
		UIAlignment();
		
		buttonClose.SetActive(false);
		buttonQQ.SetActive(false);
		buttonSave.SetActive(false);
		buttonWeChat.SetActive(false);
		buttonFriend.SetActive(false);
	}
	
	void Update()
	{
		// Buttons and their labels appear in stages, each once deltaTime reaches getTime(0, k) for
		// k from 1 to 5. Only the fifth check clears the flag, so the earlier SetActive calls
		// repeat every frame until then.
		if (isButtonAnimation) 
		{
			deltaTime += Time.deltaTime;
			
			if (deltaTime >= ButtonAnimationSys.getInstance().getTime(0f, 1f)) 
			{
				buttonClose.SetActive(true);
			}
			
			if (deltaTime >= ButtonAnimationSys.getInstance().getTime(0f, 2f)) 
			{
				buttonSave.SetActive(true);

				share1.SetActive(true);
			}
			
			if (deltaTime >= ButtonAnimationSys.getInstance().getTime(0f, 3f)) 
			{
				buttonFriend.SetActive(true);
				
				share2.SetActive(true);
			}
			
			if (deltaTime >= ButtonAnimationSys.getInstance().getTime(0f, 4f)) 
			{
				buttonQQ.SetActive(true);
				
				share3.SetActive(true);
			}
			
			if (deltaTime >= ButtonAnimationSys.getInstance().getTime(0f, 5f)) 
			{
				buttonWeChat.SetActive(true);
				
				share4.SetActive(true);

				isButtonAnimation = false;
			}
		}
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
		this.gameObject.transform.localScale = new Vector3(UIadaptation.getOnly(),UIadaptation.getOnly(),1);

		this.gameObject.GetComponent<BoxCollider>().size = new Vector3(6.4f / UIadaptation.getOnly(),9.6f / UIadaptation.getOnly(),0.1f);
	}
	
	private void panelAnimationOver()
	{
		isButtonAnimation = true;
	}

	private void init(int n)
	{
		isChangeScene = n;
	}

	private void onQQ()
	{
		PanelMask.getInstance().unMaskAll();
		
		LockScreen.getInstance().lockAll();

		this.gameObject.transform.DOLocalMoveY(9.6f,0.2f).OnComplete(()=>
		{
			// Target codes: 0 onSave, 1 onQQ, 2 onWeChat, 3 onFriend; t is set only after the
			// slide to local Y 9.6 has finished.
			t = 1;

			needDir();
		});
	}

	private void onWeChat()
	{
		PanelMask.getInstance().unMaskAll();

		LockScreen.getInstance().lockAll();

		this.gameObject.transform.DOLocalMoveY(9.6f,0.2f).OnComplete(()=>
		{
				t = 2;

				needDir();
		});
	}

	private void onSave()
	{
		PanelMask.getInstance().unMaskAll();

		LockScreen.getInstance().lockAll();

		this.gameObject.transform.DOLocalMoveY(9.6f,0.2f).OnComplete(()=>
		                                 {
				t = 0;

				needDir();
		});
	}

	private void onFriend()
	{
		PanelMask.getInstance().unMaskAll();

		LockScreen.getInstance().lockAll();
		
		this.gameObject.transform.DOLocalMoveY(9.6f,0.2f).OnComplete(()=>
		                                 {
				t = 3;

				needDir();
		});
	}

	private void needDir()
	{
		InteractionControl.getInstance().sendMessages("UTAGetDir", this.gameObject);
	}

	private void screenShot(int n,string dir)
	{
		Exchange.HaveSave = true;

		// Target codes map to UTAclickButton values out of order: 0 to "1", 1 to "3", 2 to "2", 3
		// to "4"; both branches send the same values.
		if (Exchange.shareCreateBy == 1) 
		{
			if(n == 0)
			{
				InteractionControl.getInstance().sendMessages("UTAclickButton", "clickColorShareButton", "1");
			}
			else if(n == 1)
			{
				InteractionControl.getInstance().sendMessages("UTAclickButton", "clickColorShareButton", "3");
			}
			else if(n == 2)
			{
				InteractionControl.getInstance().sendMessages("UTAclickButton", "clickColorShareButton", "2");
			}
			else if(n == 3)
			{
				InteractionControl.getInstance().sendMessages("UTAclickButton", "clickColorShareButton", "4");
			}

			GameObject dp = GameObject.Find("base");
			
			// p3 gives the lower-left corner and p2 the upper-right; if p3 is not below and left
			// of p2 on screen, the width or height comes out negative.
			Vector3 pl = Camera.mainCamera.WorldToScreenPoint(dp.transform.FindChild("p3").position);
			Vector3 pr = Camera.mainCamera.WorldToScreenPoint(dp.transform.FindChild("p2").position);

			// The rectangle is inset 2 pixels on each side: corners at (100,200) and (500,800)
			// give Rect(102,202,396,596).
			StartCoroutine(CaptureScreenshot(dir,n,new Rect(pl.x + 2,pl.y + 2,pr.x - pl.x - 4,pr.y - pl.y - 4)));
		}
		else
		{
			if(n == 0)
			{
				InteractionControl.getInstance().sendMessages("UTAclickButton", "clickColorShareButton", "1");
			}
			else if(n == 1)
			{
				InteractionControl.getInstance().sendMessages("UTAclickButton", "clickColorShareButton", "3");
			}
			else if(n == 2)
			{
				InteractionControl.getInstance().sendMessages("UTAclickButton", "clickColorShareButton", "2");
			}
			else if(n == 3)
			{
				InteractionControl.getInstance().sendMessages("UTAclickButton", "clickColorShareButton", "4");
			}

			// Otherwise the corners come from two panels: p3 of panel_ban and p2 of panel_top.
			GameObject dp = GameObject.Find("panel_ban");
			
			Vector3 pl = Camera.mainCamera.WorldToScreenPoint(dp.transform.FindChild("p3").position);

			GameObject dp2 = GameObject.Find("panel_top");

			Vector3 pr = Camera.mainCamera.WorldToScreenPoint(dp2.transform.FindChild("p2").position);
			
			StartCoroutine(CaptureScreenshot(dir,n,new Rect(pl.x + 2,pl.y + 2,pr.x - pl.x - 4,pr.y - pl.y - 4)));
		}
	}

	System.Collections.IEnumerator CaptureScreenshot(string dir,int type,Rect rect)
	{
		// ReadPixels has to read a finished frame, so the capture waits for the end of the frame.
		yield return new WaitForEndOfFrame();
		
		Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height,TextureFormat.RGB24,false); 
		
		screenShot.ReadPixels(rect, 0, 0);
		screenShot.Apply();
		
		// Names use local time to the second (14 digits), so captures within one second share a
		// path.
		var strTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
		
		byte[] bytes = screenShot.EncodeToPNG();

		Destroy(screenShot);

		string filename = dir + "/" + strTime + ".png";
		
		string filenameSend = filename;

		Debug.Log(filename);

		System.IO.File.WriteAllBytes(filename, bytes);

		if (UserData.getInstance().EffectSound >= 1) 
		{
			AudioManagerScript.getInstance().playScreenShot();
		}

		InteractionControl.getInstance().sendMessages("UTAshowProgress", string.Empty);

		// The input lock taken when the action started is released here, after the file is
		// written.
		LockScreen.getInstance().unlockAll ();

		// Type 0 only shows the saved path in a toast; other types pass
		// "type,AndroidAndUnity,path" to UTAopenSharePoint, and both paths then close.
		if (type == 0) 
		{
			InteractionControl.getInstance().sendMessages("UTAshowToast","截图保存在:" + filenameSend);
			
			onClose();
		}
		else
		{
			InteractionControl.getInstance().sendMessages("UTAopenSharePoint", type + ",AndroidAndUnity," + filenameSend);
			
			onClose();
		}
	}

	public void getDir(string dir)
	{
		InteractionControl.getInstance().sendMessages("UTAshowProgress", "正在截图");

		screenShot(t,dir);
	}

	private void onClose()
	{
		GameObject panelTop = GameObject.Find("panel_top");	
		
		keyMonitor.getInstance ().CurrentReceiver = panelTop;
		
		Messenger.Broadcast<bool>("pause",false);

		// Leaving through a scene load skips sending "destroy".
		if (isChangeScene == 1) 
		{
			Application.LoadLevel("selectColor");
		}
		else if (isChangeScene == 2) 
		{
			Application.LoadLevel("home");
		}
		else
		{
			this.gameObject.SendMessage("destroy");
		}
	}
}
