/*
 * Routes the back key to whichever scene object last registered with keyMonitor: a persistent
 * component polls input each frame, and the keyMonitor singleton forwards Escape by SendMessage.
 */
using UnityEngine;

public class ItselfKeyMonitor : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this);
	}
	
	// Update is called once per frame
	void Update () {
		if (!LockScreen.getInstance ().isLocking ()) {
			// The A key is reported as Escape too, and nothing is sent while the lock screen
			// collider is enabled.
			if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown(KeyCode.A)) {
			keyMonitor.getInstance ().receiverKeyCode (KeyCode.Escape);
			}
		}
	}


}
public class keyMonitor{

	private GameObject currentReceiver;
	private keyMonitor(){
		
	}
	private static keyMonitor km = new keyMonitor();
	public static keyMonitor getInstance(){
		return km;
	}
	 
	public void receiverKeyCode(KeyCode kc){
		if (kc == KeyCode.Escape && currentReceiver != null) {
			currentReceiver.SendMessage ("onKeyCode", kc);
		}
	}
	public GameObject CurrentReceiver{
		get{
			return this.currentReceiver;
		}
		set{
			this.currentReceiver = value;
		}
	}
}
