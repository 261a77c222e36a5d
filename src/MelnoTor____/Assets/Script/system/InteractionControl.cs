/*
 * Singleton that calls a named method on Android's current activity, via
 * UnityPlayer.currentActivity, with string arguments or a GameObject's name.
 */
using UnityEngine;

//与安卓交互：调用安卓当前Activity的方法
public class InteractionControl {
	private static InteractionControl ic = new InteractionControl();
	private InteractionControl(){
	}
	public static InteractionControl getInstance(){
		return ic;
	}

	public void sendMessages(string method, params string[] args){
		// string[] converts to object[], so each string goes as its own argument, not as one
		// array.
		call(method, args);
	}

	//把物体名字交给安卓，安卓用它回调
	public void sendMessages(string method, GameObject go){
		call(method, go.name);
	}

	private void call(string method, params object[] args){
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
			jo.Call(method, args);
		}
	}
}
