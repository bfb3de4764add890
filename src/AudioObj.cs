using UnityEngine;

//The logic class that capsulate the unity AudioSource component every AudioObj needs an AudioSource
[RequireComponent(typeof(AudioSource))]
public class AudioObj : MonoBehaviour {
	/// <summary>
	/// Listeners get the id given at play time and, in whatsEnd, the playlist name if a playlist
	/// was playing, otherwise the clip name.
	/// </summary>
	public delegate void OnPlayEnd(int playId, string whatsEnd);

	private float _defaultVolume;	//reference to the user set Volume. Normalized versions sets on the AudioSource
	[HideInInspector]
	public Channel channel; 		//the channel were the AudioSource is attached
	//get the default volume set in the audioset 

	public float defaultVolume{
		get{ return _defaultVolume; }
		// Every write also sets the AudioSource volume through NormalizeVolume with the channel
		// stored at that moment, so fades and SetVolume all pass through the channel and master
		// scaling.
		set{
			_defaultVolume = value;
			//when we set the volume the audio is normalized, so the master volume is take in to account
			this.GetComponent<AudioSource>().volume = IZSingleton<AudioLogic>.Instance.NormalizeVolume( value, channel );
		}
	}

//get access
	private AudioPlaylist _playlist;// a reference to the playlist that this object play serilized for debugging purpose
	[HideInInspector]
	public AudioPlaylist playlist{ get { return _playlist; } }	

	private ClipAudio _clip; // a reference to the clip played by the AudioSource
	[HideInInspector]
	public ClipAudio clip{ get { return _clip; } }

	private int _id;	// the id of the object as seen externally
	public int id{ get { return _id;} }

	private  AudioSet _audioSet;	//a work in progress audioset that is lerped at the start of the playing (for crossfade) and fade out

	public  AudioSet audioSet {
		get{ return _audioSet; }
		// Assigning a set pushes all its values into the AudioSource; loop is taken from tempLoop,
		// not from the set, so tempLoop must be assigned before this.
		set { 
			_audioSet = value;
			SetAudioSource( value ); 
		}
	}
//Playing state logic
	private  AudioState state;
	public AudioState State { get { return state;} }
//Follow logic
	private bool follow = false;
	private Transform target;	//optional target that when set the logic moves this gameObject allong with the target
//Playlist logic
	public  event OnPlayEnd onPlayEnd; //Event used to call the Audio Manager to remove this Audioobject from the playing list

	private bool tempLoop = false;	//if nor AudioSet.loop the script handle the loop behaviour... see after
	private float fadeTime = 0.0f;	//fade in/ fade out time of the object
	private bool isFading = false;	//determine if the object is fading in or out (in order to avoid fade in if it's in the fade out phase)
	private bool isStopping = false;	//determine if the object is in the fade out phase used in Stop

	private bool isPlaylistPlaying = false;
	private bool isPlaylistOverridden = false;	//the playlist was played with an AudioSet override; else each track keeps its own
	private bool isFirstPlay = true;	//it's the first track in a playlist
	private int playingNowIndex = 0;	//Index of the song in the playlist
	private int continuousPlayCounter = 0;	//used for once in Continuous playlist
//---------------------
//Delay logic
	private float _delay;	//The amount of seconds return aroud 0 and then AudioObj reset

	public float PlayingTime { get{ return timePlaying;} }
	
	
	private bool isDelayEnabled = false; //delay time is running

	private float timePlaying = 0.0f; //Seconds playing since the object is turned on
	
	private float t = 0;	//Variabile for fade lerp 0<t<1
	
	private float startVolume = 1.0f;	//Fade first value
	private float targetVol = 0.0f;		//Fade target value

	void Awake(){
		state = AudioState.none;
		playlistAudioSetOverride = new AudioSet();
	}

	/// <summary>
	/// Stop() only marks the state; the AudioSource is stopped, onPlayEnd raised and references
	/// cleared here on the next frame.
	/// </summary>
	void Update () {
		switch (state) {
			case AudioState.stop:
				GetComponent<AudioSource> ().Stop ();
				if( tempLoop ){ tempLoop = false; } //fine for current track. It should be erase
				state = AudioState.none;

				//call the AudioLibrary to remove this object from the playing list

				if( playlist != null ){
					// The name is read before _clip and _playlist are cleared, so listeners can
					// still read clip and playlist while handling the event.
					if( onPlayEnd != null ) onPlayEnd( _id, playlist.playlistName );
				}else{
					if( onPlayEnd != null ) onPlayEnd( _id, clip.clipName );
				}

				//fina to say that we don't need them anymore
				_clip = null;
				GetComponent<AudioSource>().clip = null;
				StopFollow();	//the next play does not follow this one's target
				// Back to defaults so a later playlist played without an override does not inherit
				// this one's settings.
				playlistAudioSetOverride.Reset();
				_playlist = null;

				break;
			
			case AudioState.playing:
			
				// While the delay runs, fading, following and track advance are suspended; the
				// source was paused in PlayAfter and is restarted below.
				if (isDelayEnabled == true) {
					//we are doing nothing till the delay count go out
					_delay -= Time.deltaTime;
					
					if (_delay <= 0.0f) {
						//delay is gone, the audio got on and start follow again
						isDelayEnabled = false;
						_delay = 0.0f;

						// Snap to the target before Play so the first audible frame comes from the
						// target; a destroyed target ends following.
						if( follow ){
							if( target != null ){
								this.transform.position = target.position;
							}else{
								StopFollow();
							}
						}

						this.GetComponent<AudioSource> ().Play ();
					}
				} else {
					//if we need to follow
					if(follow){
						if( target != null ){
							this.transform.position = target.position;
						}else{
							StopFollow();
						}
					}

					//we are not playing anything so i lock this AudioObj that has just played a clip and that need a new one. take it from the next in the playlist
					//the playing position is updated also
					if(GetComponent<AudioSource>().isPlaying == false){
						if( _playlist != null){	//if we have a playlist play the next song
							_PlayPlaylistTrack();

						}else{

							if( this.GetComponent<AudioSource>().loop == false ){

								Stop();	//also ends a fade that is still running
							}

							timePlaying = 0.0f;

						}

					}else{
						timePlaying += Time.deltaTime;
					}
				
					//MANAGE THE FADE
					if(isFading == true) {
						if( t < 1.0f ){ 	

							// Example: fadeTime 2 s at 60 fps adds about 0.0083 per frame, so the
							// fade takes about 120 frames.
							t += Time.deltaTime / fadeTime;
							defaultVolume = Mathf.Lerp(startVolume, targetVol, t); 

							// Keeps the playlist override in step, so the next track, when it is
							// played with that override, starts at the faded volume.
							if( playlist != null ) playlistAudioSetOverride.volume = defaultVolume;

						} else {
							//We have fade in/out and now is time to reach the target via an update of the AudioSet
							//We check if the target is 0...if it is the Audio is going to stop...and after the fading out, running in a crossfading mode we update the clip
							if ( defaultVolume == 0.0f ){
								Stop();	//this stop to the fade out
							}else{
								isFading = false;
							}
						}
					
					}

				}
			break;
			case AudioState.none:
			case AudioState.pause:
			break;
		} //end of state switch
		
	}

	void OnDisable(){
		Stop ();
		// Paired with OnEnable, so only enabled objects are in the pool.
		IZSingleton<AudioLogic>.Instance.RemoveObjectFromPool( this ); //the pool automatically call OnDisable at destroy time
	}

	void OnEnable(){
		IZSingleton<AudioLogic>.Instance.AddObjectToPool( this );
	}
	
	/**
	 * Set the settings of an audioset in the AudioSource
	 * */
	public void SetAudioSource(AudioSet audioSet) {	
		channel = audioSet.channel;	//first, the defaultVolume setter normalizes with it
		defaultVolume = audioSet.volume;

		this.GetComponent<AudioSource>().loop = tempLoop;
		// pitch is stored in semitones; the AudioSource wants a multiplier, e.g. 12 becomes 2.
		this.GetComponent<AudioSource>().pitch = AudioSet.PitchConversion( audioSet.pitch );
		this.GetComponent<AudioSource>().rolloffMode = audioSet.rolloffMode;
		this.GetComponent<AudioSource>().minDistance = audioSet.minDistance;
		this.GetComponent<AudioSource>().dopplerLevel = audioSet.dopplerLevel;
		this.GetComponent<AudioSource>().maxDistance = audioSet.maxDistance;
		this.GetComponent<AudioSource>().spread = audioSet.spread;
	}
	
	//Public method to set the audioset volume... I have this cause it's used by playlist in case of a manual volume change without fading..it's like the fade but here it's immediate
	public void SetVolume( float targetVolume ){
		if( playlist != null ) playlistAudioSetOverride.volume = targetVolume;
		
		defaultVolume = targetVolume;
		
	}	

	


	/**
	 * Start playing a single AudioClip. Call this method on a new AudioObject before play it.
	 * */
	public void Play(int playId, ClipAudio clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
		// Set before audioSet, whose setter copies tempLoop into AudioSource.loop.
		tempLoop = loop;
		
		if ( audioSetOverride != null) {
			audioSet = audioSetOverride;
		} else {
			audioSet = clip.audioSet;
		}
		
		// Start playing the audio clip
		_Play(playId, clip, fadeInTime, loop);
	}

	/**
	 * Start playing the audio clip after the time parameter
	 * */
	public void PlayAfter(float t) {
		// Delays of 0.01 s or less are ignored and the clip keeps playing at once. Call after
		// Play, which has already started the source.
		if (t > 0.01f) {
			this.GetComponent<AudioSource>().Pause();
			isDelayEnabled = true;
			_delay = t;
		}
	}



	private void _Play(int playId, ClipAudio audioClip, float fadeInTime, bool loop) {//method inside for common code to volumePlay and play
		timePlaying = 0.0f;
		_clip = audioClip;
		GetComponent<AudioSource>().clip = audioClip.audioClip;
		state = AudioState.playing;
		_id = playId;
		GetComponent<AudioSource>().Play();
		
		// With a fade in the volume starts at 0 and rises to audioSet.volume; if a fade is already
		// running, the ramp starts from that fade's current volume instead of jumping to 0.
		if (fadeInTime > 0f) { //if there is a fadeIn we fade out the song to the audioset value if not nothing happen
			//we don't want to start fading out if the audio is already fading in from a previous called with a fadeInTime

			if( isFading == true ){
				isFading = false;
				defaultVolume = Mathf.Lerp(startVolume, targetVol, t);	//the audioSet above had set the target
			}else{
				//if we are not alredy fading this is what we want
				defaultVolume = 0.0f;
				
			}
			
			Fade(audioSet.volume, fadeInTime);
		}
	}



	//START PLAYLIST------------------------------------------------------

	private AudioSet playlistAudioSetOverride;
	/**
	 * Play a playlist checking every option
	 * */
	public bool PlayPlaylist( int playId, AudioPlaylist playlist, AudioSet audioSetOverride = null) {
		//reset all
		_playlist = playlist;
		_id = playId;
		isPlaylistPlaying = true;
		isPlaylistOverridden = audioSetOverride != null;
		
		if (audioSetOverride != null) {
			//the audioset contains every options of the playlist unless the playing song has an AudioSet that override this
			//i don't want to change every field in the playlist
			playlistAudioSetOverride.Reset( audioSetOverride );

		}
		
		continuousPlayCounter = 0;
		// One before the start track because the continuous options add one before playing:
		// startTrack 3 of 5 tracks gives 2, so track 3 plays first; startTrack 0 gives -1, so
		// track 0 plays.
		playingNowIndex = Mathf.Clamp(playlist.startTrack,0,playlist.playlist.Count-1)-1;
		isFirstPlay = true;
		if( _PlayPlaylistTrack() ) return true;
		_playlist = null;	//nothing plays: the object goes back to the pool without it
		return false;
		
	}
	
	/// <summary>
	/// Only the first track gets the playlist fade in; later tracks start straight at the override
	/// volume. If no track can be played the whole playlist is stopped with its fadeTime.
	/// </summary>
	private bool _PlayPlaylistTrack() {
		bool found =false;
		
		if (SelectNextTrack()) {
			
			if (playlist.playlist[playingNowIndex] != null) {
				
				if (isFirstPlay) {
					Play(_id, playlist.playlist[playingNowIndex], playlist.fadeTime, false, isPlaylistOverridden ? playlistAudioSetOverride : null);
					isFirstPlay = false;
				} else {
					Play(_id, playlist.playlist[playingNowIndex], 0f, false, isPlaylistOverridden ? playlistAudioSetOverride : null);
				}
				
				found = true;
				
			} else {
				// A null entry does not skip to the next track; it ends the playlist.
				Debug.LogWarning("AudioClip : " + playlist.playlist[playingNowIndex] + " in playlist: " + playlist.playlistName + " not exists! Remove it and stop playing");
			}
		}
		
		if (!found) {
			StopPlaylist(_playlist.fadeTime);
			return false; 
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns false once isPlaylistPlaying has been cleared, which ends the playlist when the
	/// current track finishes. onceRandom and singleTrack clear it at once, so exactly one track
	/// plays.
	/// </summary>
	private bool SelectNextTrack() {
		if (isPlaylistPlaying && _playlist != null && _playlist.playlist.Count > 0) {
			switch (_playlist.option) {
				case PlaylistOption.continuous:
					
					playingNowIndex = playingNowIndex + 1;
					if ( playingNowIndex >= _playlist.playlist.Count){
						playingNowIndex = 0;
					} 
					return true;
					
				case PlaylistOption.onceContinuous:

					playingNowIndex = playingNowIndex + 1;
					if ( playingNowIndex >= _playlist.playlist.Count){
						playingNowIndex = 0;
					} 

					// The counter goes up each time the index reaches startTrack; the first time
					// is the opening track, the second means the list has gone all the way round,
					// so the break falls through to return false.
					if (playingNowIndex == _playlist.startTrack) {
						continuousPlayCounter++;
						if (continuousPlayCounter > 1) {
							isPlaylistPlaying = false;
							break;
						}
					}
					return true;
					
				case PlaylistOption.continuousRandom:
					
					playingNowIndex = Random.Range(0, _playlist.playlist.Count);
					return true;
					
				case PlaylistOption.onceRandom:
					
					playingNowIndex = Random.Range(0, _playlist.playlist.Count);
					isPlaylistPlaying = false;
					return true;
					
				case PlaylistOption.singleTrack:
					
					playingNowIndex = Mathf.Clamp(_playlist.startTrack, 0, _playlist.playlist.Count - 1);
					isPlaylistPlaying = false;
					return true;
				}
		}
		return false;
	}

	//END PLAYLIST--------------------------------------------------------

	
	//STOP FUNCTIONS-------------------------------
	
	//Stop the playlist setting the current play song to zero
	public bool StopPlaylist() {
		playingNowIndex = 0;
		continuousPlayCounter = 0;
		return Stop();
	}
	
	//Stop the playlist setting the current play song to zero
	public bool StopPlaylist(float fadeOutTime) {
		playingNowIndex = 0;
		continuousPlayCounter = 0;
		return Stop( fadeOutTime );
	}

	//Stop the AudioSource immediatly or fading in fadeOutTime
	public bool Stop(float fadeOutTime) {
		if (state != AudioState.pause && !isDelayEnabled) {
			if (state != AudioState.none && !isStopping) {
				//If fade the stop will happyn later
				Fade (0.0f,  fadeOutTime);
				isStopping = true;
				return true;
				
			} 
		}
		
		return Stop();
	}
	
	//stop immediatly the AudioSource
	public bool Stop() {
		if (state != AudioState.none) {
			state = AudioState.stop;
			isFading = false;
			isStopping = false;
			isDelayEnabled = false;
			_delay = 0.0f;
			//the stop will happen in the next _update frame
			return true;
		}
		return false;
	}
	
	public bool Pause() {
		if (state == AudioState.playing) {
			this.GetComponent<AudioSource>().Pause();
			state = AudioState.pause;
			return true;
		}
		return false;
	}
	
	public bool UnPause() {
		if (state == AudioState.pause) {
			this.GetComponent<AudioSource>().Play();
			state = AudioState.playing;
			return true;
		}
		return false;
	}

	
	//begin fading
	public bool Fade(float targetVolume, float _fadeTime) {
		if (state == AudioState.playing) {
			
			if (_fadeTime <= 0)
				_fadeTime = 0.001f;
			
			startVolume = defaultVolume;
			t = 0;
			targetVol = targetVolume;
			//This is the radius of the curve where the Audio is lerped
			fadeTime = _fadeTime;
			
			//the song is longer than the requested fade
			float songLenght = this.GetComponent<AudioSource>().clip.length / this.GetComponent<AudioSource>().pitch;
			float songTimePassed = this.GetComponent<AudioSource>().time / this.GetComponent<AudioSource>().pitch;
			
			
			//is this AudioObject playing for the first time this song? A looping song has no end to fade before
			if (this.GetComponent<AudioSource>().isPlaying == true) {
				//If the remaining time is shoter than the fade we fade out the song to the required time
				if (!this.GetComponent<AudioSource>().loop && fadeTime >= (songLenght - songTimePassed)) {
					fadeTime = (songLenght - songTimePassed);
				}
				
			} else {
				//if it's the first time i don't have the remaining time, just check with the song lenght
				if (!this.GetComponent<AudioSource>().loop && fadeTime >= songLenght) {
					fadeTime = songLenght;
				}
			}
			
			isFading = true;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The position is copied every Update with no smoothing until the target is gone or StopFollow
	/// is called.
	/// </summary>
	public void StartFollow( Transform targetToFollow ){
		follow = true;
		target = targetToFollow;
	}
	
	public void StopFollow(){
		follow = false;
		// Back at the parent's origin.
		transform.localPosition = Vector3.zero;
	}
	
}
