/*
 * Scales this object evenly in x and y by UIadaptation.getOnly() once in Start, with z set to 1.
 */
using UnityEngine;

public class PanelDownBan : MonoBehaviour {
    public GameObject bg;
	void Start () {
        UIAlignment();
    }
	
	void Update () {
	
	}

	void UIAlignment(){
		gameObject.transform.localScale = new Vector3 (UIadaptation.getOnly () * gameObject.transform.localScale.x, UIadaptation.getOnly () * gameObject.transform.localScale.y, 1);
	}
}
