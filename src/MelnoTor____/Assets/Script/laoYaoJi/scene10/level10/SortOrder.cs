using UnityEngine;

public class SortOrder : MonoBehaviour {

	public int sortOrder;

	// Use this for initialization
	void Start () {
		// Applied once at start; later changes to sortOrder are not picked up.
		GetComponent<ParticleRenderer>().sortingOrder = sortOrder;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
