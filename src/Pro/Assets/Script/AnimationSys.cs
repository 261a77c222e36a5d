/*
 * Staggers button appearances and slides popup panels. ButtonAnimationSys gives each control a
 * start time one interval after the previous one. PanelAnimationSys moves its panel down into
 * place, notifies the object's scripts when it arrives, and on request slides up before destroying
 * the object.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonAnimationSys {

	// 动画的间隔时间
	private float animationDistance = 0.1f;

	// 类的实例化
	private static ButtonAnimationSys ba = new ButtonAnimationSys();
	
	/**
	 * 类的初始化
	 * 
	 * @return ButtonAnimationSys 返回类的引用
	 */
	public static ButtonAnimationSys getInstance() {
	    return ba;
	}


	public float AnimationDistance {
		get{ return animationDistance; }
	}
	
	/**
	 * 获取延迟时间
	 * 
	 * @param float 开始延时的时间
	 * 			 float 控制延迟动画的个数
	 * 
	 * @return float 返回每个控件开始延迟的时间
	 */
	public float getTime(float initTime = 0, float currentNum = 0) {
		// currentNum is 1-based. With the 0.1 interval, getTime(0,1) is 0 and getTime(0,3) is 0.2.
		return initTime  + (currentNum - 1) * AnimationDistance;

	}
}

//弹出面板：从上方滑入，打开后发送panelAnimationOver；收到destroy时滑出并销毁
public class PanelAnimationSys : MonoBehaviour {
	private float time = 0.3f;

	void Start () {
		float y = transform.localPosition.y;
		// Starts 9.6 units above its resting y and tweens back to it over 0.3 s.
		transform.localPosition += new Vector3(0, 9.6f, 0);
		transform.DOLocalMoveY(y, time).OnComplete(delegate{
			SendMessage("panelAnimationOver");
		});
	}

	void destroy () {
		transform.DOLocalMoveY(9.6f, time).OnComplete(delegate{
			Destroy(gameObject);
		});
	}
}
