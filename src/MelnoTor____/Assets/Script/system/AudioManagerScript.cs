/*
 * Plays the button, touch and screenshot sounds and starts or stops looping background music, all
 * on the AudioSource of the active ItselfAudio object, which is looked up again on each call;
 * clips load from Resources by path.
 */
using UnityEngine;

//音效与背景音乐，由常驻物体ItselfAudio的AudioSource播放
public class AudioManagerScript {
	private static AudioManagerScript am = new AudioManagerScript();
	private AudioManagerScript(){
	}
	public static AudioManagerScript getInstance(){
		return am;
	}

	public void playButton(){
		playSound("sound/button");
	}
	public void playTouch(){
		playSound("sound/touch");
	}
	public void playScreenShot(){
		playSound("sound/screenshot");
	}

	//开关背景音乐，曲目为ItselfAudio.bgNum
	public void setBGmusic(bool b){
		AudioSource source = getSource();
		if(b){
			// With bgNum 3 this loads sound/bg3.
			source.clip = Resources.Load("sound/bg" + ItselfAudio.bgNum) as AudioClip;
			source.loop = true;
			source.Play();
		}else{
			source.Stop();
		}
	}

	private void playSound(string name){
		getSource().PlayOneShot(Resources.Load(name) as AudioClip);
	}
	private AudioSource getSource(){
		return ((ItselfAudio)Object.FindObjectOfType(typeof(ItselfAudio))).GetComponent<AudioSource>();
	}
}
