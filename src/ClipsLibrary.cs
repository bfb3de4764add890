using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class ClipsLibrary: ScriptableObject {

	//runtime lists used to save the state of the runtime library
	public List<ClipAudio> clipsList; 
	public List<AudioPlaylist> playlistList;

	//Data structures to search the entries in the library quickly
	public Dictionary<string, ClipAudio> clips;
	public Dictionary<string, AudioPlaylist> playlists; 

	[SerializeField]
	private int uniqueCounter; //starts at 0

	/// <summary>
	/// Every read increments and persists the counter: the first read returns "1", the next "2".
	/// </summary>
	public String UniqueCounter {
		get { 
			uniqueCounter = uniqueCounter + 1;
			return uniqueCounter.ToString(); 
		}
	}


	//Check the library lists and initialize empty one that are 'Null'
	public void OnEnable() {
        if (clipsList == null)
            clipsList = new List<ClipAudio>();
         if (playlistList == null)
			playlistList = new List<AudioPlaylist>();
		
		// The asset is read only in the inspector; changes go through code.
		hideFlags = HideFlags.NotEditable;
	}
	
	//Init the audio lookup dictionary
	public void Initialize() {
		if (clips != null)
			clips.Clear();
		
		clips = clipsList.ToDictionary( s => s.clipName );
		
		if (playlists != null)
			playlists.Clear();
		
		playlists = playlistList.ToDictionary( p => p.playlistName);
	}
	
	
	//Get an AudioClip by its name from the AudioClip dictionary
	public ClipAudio GetClip(string name) {
		// Clip names win over playlist names; a playlist name returns a random clip from it, an
		// empty playlist or an unknown name null.
		if (clips.ContainsKey(name)) {
			return clips[name];
		} else if (playlists.ContainsKey(name) && playlists[name].playlist.Count > 0){
			
			int index = UnityEngine.Random.Range(0, playlists[name].playlist.Count);
			
			return playlists[name].playlist[index];
			
		}else {

		    return null;
		}
	}
	
	public string CheckUniquePlaylistName(string nameToCheck) {
		
		if (!string.IsNullOrEmpty(nameToCheck)) {
			// A clash with any clip name, or with more than one playlist of that name, appends the
			// counter, e.g. "Boss" becomes "Boss3".
			if ( (clipsList.Exists( c => string.Equals(c.clipName, nameToCheck)) ) || ( playlistList.FindAll(p => string.Equals(p.playlistName,nameToCheck)).Count > 1)) {
				nameToCheck = nameToCheck + UniqueCounter;
				
			}
		} else {
			nameToCheck = UniqueCounter;
		}
		
		return  nameToCheck;
	}
	
	public string CheckUniqueClipName(string nameToCheck) {
		
		if (!string.IsNullOrEmpty(nameToCheck) ) {
			if ( ( playlistList.Exists( p => string.Equals(p.playlistName,nameToCheck)) ) || (clipsList.FindAll(c => string.Equals(c.clipName, nameToCheck)).Count >0) ) {
				nameToCheck = nameToCheck + UniqueCounter;
				
			}
		} else {
			nameToCheck = UniqueCounter;
		}
		
		return  nameToCheck;
	}

	/**
	 * Remove from every playlist the clip that doesn't exist anymore in the library
	 * */
	public void CheckPlaylistIntegrity() {
		
		for (int i = 0; i < playlistList.Count; i++) {			
			for (int j = 0; j < playlistList[i].playlist.Count; j++) {
				// Matched by clipName; j steps back after RemoveAt so the entry shifted into place
				// is still checked.
				if ( !clipsList.Exists( s=> string.Equals(s.clipName,playlistList[i].playlist[j].clipName)) ) {
					playlistList[i].playlist.RemoveAt(j);
					j--;
				}
			}
		}
	}
}
