using UnityEngine;

public class ItselfAudio : MonoBehaviour {
	public static int bgNum = 1;//背景音乐曲目 1-8

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this);
	}
}
