/*
 * Holds serializable playback data. AudioPlaylist is a named list of ClipAudio entries with a play
 * option, fade time, crossfade flag and start track. AudioSet bundles the volume, channel,
 * rolloff, distance, doppler, spread and pitch settings applied to a sound. AudioSet keeps volume
 * in 0..1 through its property and stores pitch as whole semitones, converting to and from a
 * playback multiplier.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AudioPlaylist
{
 
    [SerializeField]
    public PlaylistOption option;
 
   
    public List<ClipAudio> playlist;
    [SerializeField]
    public string playlistName;

    public float fadeTime = 0;

    public bool crossFade = false;

    public int startTrack = 0;
    public AudioPlaylist(string name) {
        // A null or empty name becomes "Playlist" plus a new GUID, so every playlist gets a
        // non-empty name.
        if(string.IsNullOrEmpty(name) ){
        	playlistName = "Playlist" + Guid.NewGuid().ToString();
        }else{
        	playlistName = name;
        }
        playlist = new List<ClipAudio>();

    }

    public AudioPlaylist(string name, List<ClipAudio> playlist){
        if(string.IsNullOrEmpty(name) ){
            playlistName = "Playlist" + Guid.NewGuid().ToString();
        }else{
            playlistName = name;
        }
        // The list reference is kept, so the caller and the playlist share one list.
        this.playlist = playlist;
    }

    public override string ToString()
    {
        string clips = "";
        for(int i=0;i < playlist.Count; i++){
            clips = clips + playlist[i].clipName + " ";
        }

        return string.Format ("[AudioPlaylist {0} : \n {1}]",playlistName,clips);
    }

    //move a playlist item from index position to newIndex position
    public void Move(int index, int newIndex){
    	// The two entries trade places; a newIndex outside the list leaves it unchanged.
    	if( newIndex >= 0 && newIndex < playlist.Count ){
    		ClipAudio e = playlist[newIndex];
			playlist[newIndex] = playlist[index];
    		playlist[index] = e;
    	} 
    }
}

[Serializable]
public class AudioSet {
 
	[SerializeField]
	public float _volume;

	public Channel channel;
	public AudioRolloffMode rolloffMode;
	public float dopplerLevel;
	public float minDistance;
	public float maxDistance;
	public float spread;

	public int pitch;

	/// <summary>
	/// One twelfth, because twelve semitones make one doubling of pitch.
	/// </summary>
	private const float div12 = 0.08333333333333333f;
	private static float divLog = 1f / Mathf.Log(2);
	
	public AudioSet() {
		Reset();
	}
	
	public AudioSet(AudioSet audioset) {
		Reset(audioset);
	}

	public float volume {
		get{ return _volume; }
		// Stores values clamped to 0..1, so 1.5 becomes 1 and -0.2 becomes 0.
		set{ _volume = Mathf.Clamp01(value); }
	} 
	
	//From semitones (-12 + 12) to pitch multipyer (0.5 f-2f)
	public static float PitchConversion(float semiTones) {
		// 2 to the power semitones/12: 12 gives 2, -12 gives 0.5 and 0 gives 1.
		return Mathf.Pow(2, semiTones * div12);
	}
	
	
	public void Reset() {
		volume = 1f;
		channel = Channel.Fx;
		rolloffMode = AudioRolloffMode.Linear;
		dopplerLevel = 1f;
		minDistance = 2.0f;
		maxDistance = 500f;
		spread = 1f;
		pitch = 0;
	}
	
	public void Reset(AudioSet audioset) {
		volume = audioset.volume;
		channel = audioset.channel;
		rolloffMode = audioset.rolloffMode;
		dopplerLevel = audioset.dopplerLevel;
		minDistance = audioset.minDistance;
		maxDistance = audioset.maxDistance;
		spread = audioset.spread;
		pitch = audioset.pitch;
	}
	
	public override string ToString() {
		return string.Format(
			"[AudioSet: volume={0} pitch={1} channel={2} ]", 
			this.volume, 
			this.pitch, 
			this.channel
		);
	}

	//From multipyer pitch value (0.5 f- 2 f) to semitones (-12 + 12)
	public static float InversePitchConversion( float pitch )
    {
        // Base-2 log of the multiplier times 12, the reverse of PitchConversion: 2 gives 12 and
        // 0.5 gives -12.
        return Mathf.Log(pitch) * divLog * 12;
    } 

}
