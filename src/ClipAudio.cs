/*
 * A clip asset pairing a name, an AudioClip and an AudioSet; OnEnable fills a null AudioSet with
 * defaults.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ClipAudio : ScriptableObject {
	public string clipName;
	public AudioSet audioSet;
	public AudioClip audioClip;
	
	void OnEnable(){
		//with new unity 4.2
		if( audioSet == null ){
			audioSet = new AudioSet();
		}
	}
}
