using UnityEngine;


#if !UNITY_WEBPLAYER && !UNITY_ANDROID && !UNITY_IPHONE
[System.Serializable]
public class ClipAudioEditor
{ 
	public ClipAudio runtimeClip;
	
	//Playlist Editor property
	public Rect rectGUI;
	
	public bool rowSelected = false;
	
	//Single Clip Editor property
	public bool toggleWave = false; //show or hide wav 
}
#endif
