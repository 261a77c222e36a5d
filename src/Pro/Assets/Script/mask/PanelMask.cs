/*
 * Switches the MeshRenderer of the object tagged "masker" on or off. That object is looked up
 * once, when the single instance is created; if none existed then, both calls do nothing.
 */
using UnityEngine;

public class PanelMask  {
	private GameObject masker;
	
	private PanelMask(){
		masker = GameObject.FindGameObjectWithTag ("masker");
	}


	private static PanelMask pm = new PanelMask();

	public static PanelMask getInstance(){
		return pm;
	}

	public void maskAll(){
		if (masker != null){
			masker.GetComponent<MeshRenderer>().enabled = true;
		}
	}
	
	public void unMaskAll(){
		if (masker != null){
			masker.GetComponent<MeshRenderer>().enabled = false;
		}
	}
}
