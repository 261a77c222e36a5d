/*
 * calc fits baseBG to the vertical distance between markers p1 and p3, then forwards "calc" to
 * paint.
 */
using UnityEngine;

public class PanelDraw : MonoBehaviour {
	public GameObject p1, p2, p3, p4, baseBG, paint;
	void Start () {
	}
	
	void Update () {
	
	}

	void calc(){
		float value1 = p1.transform.position.y - p3.transform.position.y;
		float value2 = p2.transform.position.x - p1.transform.position.x;
		// baseBG is centred between the markers, and its scale is the height × 100/1024 plus 5%,
		// so a height of 10.24 gives 1.05.
		Vector3 v = new Vector3 (0, p3.transform.position.y + value1 / 2, 0);
		baseBG.transform.position = v;
		baseBG.transform.localScale = new Vector3 ((value1 * 100) / 1024, (value1 * 100) / 1024, 1) * 1.05f;
		paint.SendMessage ("calc");
	}
}
