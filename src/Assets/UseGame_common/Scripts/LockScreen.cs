/*
 * Blocks touches by enabling a BoxCollider on the object tagged "locker", found once when the
 * singleton is built; lock and unlock do nothing if no such object exists.
 */
using UnityEngine;

public class LockScreen{
	private GameObject locker;
	private LockScreen(){
		locker = GameObject.FindGameObjectWithTag ("locker");
	}
	private static LockScreen ls = new LockScreen();
	public static LockScreen getInstance(){
		return ls;
	}

	public void lockAll(){
		if (locker != null) {
			locker.GetComponent<BoxCollider>().enabled=true;
		}
	}
	public void unlockAll(){
		if (locker != null) {
			locker.GetComponent<BoxCollider>().enabled=false;
		}
	}

	public bool isLocking(){
		if (locker.GetComponent<BoxCollider> ().enabled) {
			return true;
		} else {
			return false;
		}
	}
}
