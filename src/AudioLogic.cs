using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[Prefab("AudioLogic")]
public class AudioLogic : IZSingleton<AudioLogic> {

    // PUBLIC METHODS

    public delegate void OnPlayEnd(int playID, string whatsEnd);
    public static event OnPlayEnd onPlayEnd;

    /// <summary>
    /// Scales a clip's own volume by the master volume and its channel's volume. For example, 0.8
    /// on Music with master 0.5 and music 0.5 gives 0.2. None uses only the master volume, and any
    /// other channel value returns 1 whatever the input.
    /// </summary>
    public float NormalizeVolume(float val, Channel channel) {
        switch (channel) {
            case Channel.Fx:
                return val * _globalVolume * _soundVolume;
            case Channel.Music:
                return val * _globalVolume * _musicVolume;
            case Channel.Voice:
                return val * _globalVolume * _voiceVolume;
            case Channel.None:
                return val * _globalVolume;
            default:
                return 1f;
        }
    }

    /// <summary>
    /// Runs only in Play mode, so in edit mode the library is not initialized and no pool is built.
    /// Calling it again re-initializes the library, but InitPool's guard keeps the pool from being
    /// created twice.
    /// </summary>
    public override void Init() {
        // Hard init only
        if (!Application.isPlaying) {
            return;
        }

        // The debug flag is forced off outside the editor, so debug naming and warnings only ever
        // happen in the editor.
        if (Application.isEditor == false) {
            audioLogicDebug = false;
        }

        if (clipsLibrary != null) {
            clipsLibrary.Initialize();
        }
        // Kept if it already exists, so a repeated Init does not lose the ids of sounds that are
        // still playing.
        if (playDictionary == null) {
            playDictionary = new Dictionary<int, AudioObj>();
        }

        InitPool();
        if (audioLogicDebug) {
            Debug.Log("AudioLogic Initialized");
        }
    }

    public float Volume {
        get {
            return _globalVolume;

        }
        // Setting a volume re-applies NormalizeVolume to every object in use, so playing sounds
        // change at once. Free objects are not touched; they get their volume when they are next
        // played.
        set {
            // Clamped to 0..1, so anything outside that range is stored as the nearest limit.
            _globalVolume = Mathf.Clamp01(value);
            if (used != null) {
                for (int i = 0; i < used.Count; i++) {
                    used[i].GetComponent<AudioSource>().volume = NormalizeVolume(used[i].defaultVolume, used[i].channel);
                }
            }
        }
    }

    /// <summary>
    /// Volume for the Fx channel. It is re-applied to playing sounds in the same way as the master
    /// volume.
    /// </summary>
    public float SoundVolume {
        get {
            return _soundVolume;

        }
        set {
            _soundVolume = Mathf.Clamp01(value);
            if (used != null) {
                for (int i = 0; i < used.Count; i++) {
                    used[i].GetComponent<AudioSource>().volume = NormalizeVolume(used[i].defaultVolume, used[i].channel);
                }
            }
        }
    }

    /// <summary>
    /// Volume for the Music channel. It is re-applied to playing sounds in the same way as the
    /// master volume.
    /// </summary>
    public float MusicVolume {
        get {
            return _musicVolume;
        }
        set {
            _musicVolume = Mathf.Clamp01(value);
            if (used != null) {
                for (int i = 0; i < used.Count; i++) {
                    used[i].GetComponent<AudioSource>().volume = NormalizeVolume(used[i].defaultVolume, used[i].channel);
                }
            }
        }
    }

    /// <summary>
    /// Volume for the Voice channel. It is re-applied to playing sounds in the same way as the
    /// master volume.
    /// </summary>
    public float VoiceVolume {
        get {
            return _voiceVolume;
        }
        set {
            _voiceVolume = Mathf.Clamp01(value);
            if (used != null) {
                for (int i = 0; i < used.Count; i++) {
                    used[i].GetComponent<AudioSource>().volume = NormalizeVolume(used[i].defaultVolume, used[i].channel);
                }
            }
        }
    }

    /// <summary>
    /// Every read advances the counter, so each play must read it exactly once and keep the value.
    /// Reading it twice would hand out two different ids.
    /// </summary>
    private int playID {
        get {
            this._playID++;
            // The counter never returns Int32.MaxValue. The read that would reach it starts again
            // at Int32.MinValue + 1, so the ids carry on into negative numbers.
            if (_playID == Int32.MaxValue) {
                _playID = Int32.MinValue + 1;
            }
            return _playID;
        }
    }

    public bool swapLibrary { get; private set; }

    // PUBLIC STATIC METHODS FOR AN EASIER EXTERNAL USAGE

    public static bool LoadClipsLibraryFromResources(string clipsLibraryPath) {
        return IZSingleton<AudioLogic>.Instance._LoadClipsLibraryFromResources(clipsLibraryPath);
    }

    public static bool SetPlayingVolume(int playID, float targetVolume) {
        return IZSingleton<AudioLogic>.Instance._SetPlayingVolume(playID, targetVolume);
    }

    public static bool SetAudioSource(int playID, AudioSet audioSet) {
        return IZSingleton<AudioLogic>.Instance._SetAudioSource(playID, audioSet);
    }

    /// <summary>
    /// Returns true for an id that is in the dictionary and not stopped, so a paused sound counts
    /// as playing. Released ids have already been removed from the dictionary, so they return
    /// false.
    /// </summary>
    public static bool IsPlaying(int playID) {

        if (IZSingleton<AudioLogic>.Instance.playDictionary.ContainsKey(playID)) {
            AudioObj audioObj = null;
            if (IZSingleton<AudioLogic>.Instance.playDictionary.TryGetValue(playID, out audioObj)) {
                //we have a playID
                if (audioObj.State == AudioState.stop) {
                    return false;
                }
                else {
                    return true;
                }

            }
            else {
                Debug.LogAssertion("AudioLogic.IsPlaying - weird behaviour getting AudioObj");
                return false;
            }
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this matches either a lone clip (one with no
    /// playlist) whose clip name equals the given name, or any object whose playlist name equals
    /// it. A clip that is playing inside a playlist cannot be found by its clip name.
    /// </summary>
    public static int IsPlaying(string name) {
        // Only the first match in the used list is returned, so when several copies are playing,
        // the name-based Stop, Pause and Fade act on one of them only.
        int index = IZSingleton<AudioLogic>.Instance.used.FindIndex(p => p.clip.clipName.Equals(name) && p.playlist == null || ( p.playlist != null && p.playlist.playlistName.Equals(name) ));

        if (index != -1) {
            //we have a playID
            return IZSingleton<AudioLogic>.Instance.used[index].id;
        }
        else {
            //without related playID return 0
            return 0;
        }
    }

    /// <summary>
    /// Play a clip or loop a playlist from ClipLibrary with a char emitter or play on the AudioLogic emitter (check) 
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int Play(string clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        return IZSingleton<AudioLogic>.Instance._Play(clip, fadeInTime, loop, audioSetOverride);
    }

    /// <summary>
    /// Play a clip or loop a playlist from ClipLibrary with a char emitter 
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int Play(string clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        return IZSingleton<AudioLogic>.Instance._Play(clip, emitter, fadeInTime, loop, audioSetOverride);
    }

    /// <summary>
    /// Play a clip or loop a playlist from ClipLibrary
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int Play(string clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        return IZSingleton<AudioLogic>.Instance._Play(clip, position, fadeInTime, loop, audioSetOverride);
    }

    /// <summary>
    /// Play a clip or loop a playlist from ClipLibrary with a char emitter or play on the AudioLogic emitter (check) 
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int Play(ClipAudio clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? after = null) {
        return IZSingleton<AudioLogic>.Instance._PlayClip(clip, IZSingleton<AudioLogic>.Instance.transform.position, fadeInTime, loop, audioSetOverride, after);
    }

    /// <summary>
    /// Play a clip or loop a playlist from ClipLibrary with a char emitter 
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int Play(ClipAudio clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? after = null) {
        return IZSingleton<AudioLogic>.Instance._PlayClip(clip, emitter, fadeInTime, loop, audioSetOverride, after);
    }

    /// <summary>
    /// Play a clip or loop a playlist from ClipLibrary
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int Play(ClipAudio clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? after = null) {
        return IZSingleton<AudioLogic>.Instance._PlayClip(clip, position, fadeInTime, loop, audioSetOverride, after);
    }

    ///<summary>
    /// Play a clip or loop a playlist from ClipLibrary if there are no other similar overlapping (ex. GunReload)  with a char emitter or play on the AudioLogic emitter (check) 
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int PlayCapped(int maxCap, string clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        // The cap counts every object in use that has the same name, paused ones included. For
        // example, with maxCap 2 and two copies already held, nothing is played and 0 is returned.
        if (IZSingleton<AudioLogic>.Instance.HowManyArePlaying(clip) >= maxCap) {
            return 0;
        }
        else {
            return IZSingleton<AudioLogic>.Instance._Play(clip, fadeInTime, loop, audioSetOverride: audioSetOverride);
        }
    }
    /// <summary>
    ///  Play a clip or loop a playlist from ClipLibrary if there are no other similar overlapping (ex. GunReload)  with a char emitter 
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int PlayCapped(int maxCap, string clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        if (IZSingleton<AudioLogic>.Instance.HowManyArePlaying(clip) >= maxCap) {
            return 0;
        }
        else {
            return IZSingleton<AudioLogic>.Instance._Play(clip, emitter, fadeInTime, loop, audioSetOverride: audioSetOverride);
        }
    }
    ///<summary>
    /// Play a clip or loop a playlist from ClipLibrary if there are no other similar overlapping (ex. GunReload)
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int PlayCapped(int maxCap, string clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        if (IZSingleton<AudioLogic>.Instance.HowManyArePlaying(clip) >= maxCap) {
            return 0;
        }
        else {
            return IZSingleton<AudioLogic>.Instance._Play(clip, position, fadeInTime, loop, audioSetOverride: audioSetOverride);
        }
    }

    ///<summary>
    /// Play a clip or loop a playlist from ClipLibrary if there are no other similar overlapping (ex. GunReload)  with a char emitter or play on the AudioLogic emitter (check) 
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int PlayCapped(int maxCap, ClipAudio clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        // Clip overloads count by clip.clipName, so they share one cap with plays made by the same
        // name as a string.
        if (IZSingleton<AudioLogic>.Instance.HowManyArePlaying(clip.clipName) >= maxCap) {
            return 0;
        }
        else {
            return IZSingleton<AudioLogic>.Instance._PlayClip(clip, IZSingleton<AudioLogic>.Instance.transform.position, fadeInTime, loop, audioSetOverride: audioSetOverride);
        }
    }
    ///<summary>
    /// Play a clip or loop a playlist from ClipLibrary if there are no other similar overlapping (ex. GunReload)  with a char emitter 
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int PlayCapped(int maxCap, ClipAudio clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        if (IZSingleton<AudioLogic>.Instance.HowManyArePlaying(clip.clipName) >= maxCap) {
            return 0;
        }
        else {
            return IZSingleton<AudioLogic>.Instance._PlayClip(clip, emitter, fadeInTime, loop, audioSetOverride: audioSetOverride);
        }
    }
    /// <summary>
    /// Play a clip or loop a playlist from ClipLibrary if there are no other similar overlapping (ex. GunReload)
    /// </summary>
    /// <param name="clip"> Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is successful otherwise returns 0 </returns>
    public static int PlayCapped(int maxCap, ClipAudio clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        if (IZSingleton<AudioLogic>.Instance.HowManyArePlaying(clip.clipName) >= maxCap) {
            return 0;
        }
        else {
            return IZSingleton<AudioLogic>.Instance._PlayClip(clip, position, fadeInTime, loop, audioSetOverride: audioSetOverride);
        }
    }

    /// <summary>
    /// Plays a clip or a playlist after a delay time in seconds
    /// </summary>
    /// <param name="delay">Delay time in seconds</param>
    /// <param name="clip">Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is scheduled successful otherwise returns 0 </returns>
    public static int PlayDelayed(float delay, string clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        // The delay is handed to the play method as its optional last argument, which calls
        // PlayAfter after the normal play has started.
        return IZSingleton<AudioLogic>.Instance._Play(clip, fadeInTime, loop, audioSetOverride, delay);
    }

    /// <summary>
    /// Plays a clip or a playlist after a delay time in seconds
    /// </summary>
    /// <param name="delay">Delay time in seconds</param>
    /// <param name="clip">Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is scheduled successful otherwise returns 0 </returns>
    public static int PlayDelayed(float delay, string clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        return IZSingleton<AudioLogic>.Instance._Play(clip, emitter, fadeInTime, loop, audioSetOverride, delay);
    }

    /// <summary>
    /// Plays a clip or a playlist after a delay time in seconds
    /// </summary>
    /// <param name="delay">Delay time in seconds</param>
    /// <param name="clip">Name of clip in the ClipLibrary</param>
    /// <returns> Returns an int greater than 0 if the play is scheduled successful otherwise returns 0 </returns>
    public static int PlayDelayed(float delay, string clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null) {
        return IZSingleton<AudioLogic>.Instance._Play(clip, position, fadeInTime, loop, audioSetOverride, delay);
    }

    public static void StopAllAudio(bool exceptMusic) {
        IZSingleton<AudioLogic>.Instance._StopAllAudio(exceptMusic);
    }

    public static void Stop(string whatToStop) {
        IZSingleton<AudioLogic>.Instance._Stop(whatToStop);
    }

    public static void Stop(string whatToStop, float fadeOutTime) {
        IZSingleton<AudioLogic>.Instance._Stop(whatToStop, fadeOutTime);
    }

    public static void Stop(int id) {
        IZSingleton<AudioLogic>.Instance._Stop(id);
    }

    public static void Stop(int id, float fadeOutTime) {
        IZSingleton<AudioLogic>.Instance._Stop(id, fadeOutTime);
    }

    public static void StopChannel(Channel channel) {
        IZSingleton<AudioLogic>.Instance._StopChannel(channel);
    }

    public static void StopChannel(Channel channel, float fadeOutTime) {
        IZSingleton<AudioLogic>.Instance._StopChannel(channel, fadeOutTime);
    }

    public static void PauseAllAudio(bool exceptMusic) {
        IZSingleton<AudioLogic>.Instance._PauseAllAudio(exceptMusic);
    }

    public static void Pause(string whatToPauseName) {
        IZSingleton<AudioLogic>.Instance._Pause(whatToPauseName);
    }

    public static void Pause(int whatToPauseId) {
        IZSingleton<AudioLogic>.Instance._Pause(whatToPauseId);
    }

    public static void PauseChannel(Channel channel) {
        IZSingleton<AudioLogic>.Instance._PauseChannel(channel);
    }

    public static void UnPauseAllAudio() {
        IZSingleton<AudioLogic>.Instance._UnPauseAllAudio();
    }

    public static void UnPause(string whatToUnPauseName) {
        IZSingleton<AudioLogic>.Instance._UnPause(whatToUnPauseName);
    }

    public static void UnPause(int whatToUnPauseId) {
        IZSingleton<AudioLogic>.Instance._UnPause(whatToUnPauseId);
    }

    public static void UnPauseChannel(Channel channel) {
        IZSingleton<AudioLogic>.Instance._UnPauseChannel(channel);
    }

    public static AudioPlaylist CreatePlaylist(string playlistName, string clipNamePrefix) {
        return IZSingleton<AudioLogic>.Instance._CreatePlaylist(playlistName, clipNamePrefix);
    }

    public static AudioPlaylist CreatePlaylist(string playlistName, List<string> playlistString) {
        return IZSingleton<AudioLogic>.Instance._CreatePlaylist(playlistName, playlistString);
    }

    public static AudioPlaylist GetPlaylist(string playlistName) {
        return IZSingleton<AudioLogic>.Instance._GetPlaylist(playlistName);
    }

    public static ClipAudio GetClip(string clipName) {
        return IZSingleton<AudioLogic>.Instance._GetClip(clipName);
    }

    /// <summary>
    /// 20.08.18 Stop clip and play another clip
    /// </summary>
    /// <param name="originIDToStop"></param>
    /// <param name="destinationClipToPlay"></param>
    /// <param name="tFade"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int CrossFade(int originIDToStop, string destinationClipToPlay, float tFade, bool loop, AudioSet audioSetOverride = null) {
        // The old sound is only told to fade out, and the new one starts at once with the same
        // time as its fade-in, so the two overlap for tFade seconds.
        IZSingleton<AudioLogic>.Instance._Stop(originIDToStop, tFade);
        return IZSingleton<AudioLogic>.Instance._Play(destinationClipToPlay, tFade, loop, audioSetOverride);
    }
    /// <summary>
    /// 20.08.18 Stop clip and play another clip
    /// </summary>
    /// <param name="originClipToStop"></param>
    /// <param name="destinationClipToPlay"></param>
    /// <param name="tFade"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int CrossFade(string originClipToStop, string destinationClipToPlay, float tFade, bool loop, AudioSet audioSetOverride = null) {
        IZSingleton<AudioLogic>.Instance._Stop(originClipToStop, tFade);
        return IZSingleton<AudioLogic>.Instance._Play(destinationClipToPlay, tFade, loop, audioSetOverride);
    }
    /// <summary>
    /// 20.08.18 Stop clip and play another clip
    /// </summary>
    /// <param name="originClipToStop"></param>
    /// <param name="destinationClipToPlay"></param>
    /// <param name="tFade"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int CrossFade(string originClipToStop, string destinationClipToPlay, Transform emitter, float tFade, bool loop, AudioSet audioSetOverride = null) {
        IZSingleton<AudioLogic>.Instance._Stop(originClipToStop, tFade);
        return IZSingleton<AudioLogic>.Instance._Play(destinationClipToPlay, emitter, tFade, loop, audioSetOverride);
    }
    /// <summary>
    /// 20.08.18 Stop clip and play another clip
    /// </summary>
    /// <param name="originClipToStop"></param>
    /// <param name="destinationClipToPlay"></param>
    /// <param name="tFade"></param>
    /// <param name="loop"></param>
    /// <param name="audioSetOverride"></param>
    /// <returns></returns>
    public static int CrossFade(string originClipToStop, string destinationClipToPlay, Vector3 pos, float tFade, bool loop, AudioSet audioSetOverride = null) {
        IZSingleton<AudioLogic>.Instance._Stop(originClipToStop, tFade);
        return IZSingleton<AudioLogic>.Instance._Play(destinationClipToPlay, pos, tFade, loop, audioSetOverride);
    }

    public static bool FadeVolume(int playID, float targetVolume, float fadeTime) {
        return IZSingleton<AudioLogic>.Instance._FadeVolume(playID, targetVolume, fadeTime);
    }

    public static bool FadeVolume(string clipName, float targetVolume, float fadeTime) {
        return IZSingleton<AudioLogic>.Instance._FadeVolume(clipName, targetVolume, fadeTime);
    }

    public static bool FadeVolume(Channel channel, float targetVolume, float fadeTime) {
        return IZSingleton<AudioLogic>.Instance._FadeVolume(channel, targetVolume, fadeTime);
    }

    //PRIVATE STUFF - you really can't and won't look below here (ok, I hope it)

    public int maxAudioSources = 1;
    public ClipsLibrary clipsLibrary;

    [SerializeField]
    private float _globalVolume = 1.0f;
    [SerializeField]
    private float _soundVolume = 1.0f;
    [SerializeField]
    private float _musicVolume = 1.0f;
    [SerializeField]
    private float _voiceVolume = 1.0f;

    private List<AudioObj> free;
    private List<AudioObj> used;

    //AudioObj.Play was buggy because playSecID has to be uinique over all the call stack...proposing a static
    //playid generation is a solution, but I personally don't like it because AudioLogic is singleton...but
    //you never know... :-)
    private int _playID = 0;

    //this one works for external containment where someone can get the playId returned by audiologic.play and
    //use it for stop, unpause or use it in other methods....quitting down...
    private Dictionary<int, AudioObj> playDictionary;

    private int counterSource = 0;
    private bool isPoolInitialized = false;
    public bool audioLogicDebug = false;

    /// <summary>
    /// One flag per channel, indexed by the channel's integer value. Every Channel value used with
    /// the pause methods must be below 4.
    /// </summary>
    private bool[] pausedChannels = new bool[4];


    /// <summary>
    /// The counter keeps the pooled GameObject names distinct. It is raised in the AudioSource
    /// overload, so every object creation increments it.
    /// </summary>
    private AudioObj CreateAudioObj() {
        GameObject go = new GameObject("AudioObj" + counterSource);
        return CreateAudioObj(go);
    }

    private AudioObj CreateAudioObj(GameObject go) {
        if (go == null) {
            return null;
        }

        return CreateAudioObj(go.AddComponent<AudioSource>());
    }

    private AudioObj CreateAudioObj(AudioSource src) {
        if (src == null) {
            return null;
        }

        // New objects are parented to this manager and start on the Fx channel at the current
        // master volume, until Play sets the real clip settings.
        AudioObj audioObj = src.gameObject.AddComponent<AudioObj>();
        this.counterSource++;
        // Keeps the new AudioSource silent until Play is called explicitly.
        src.playOnAwake = false;
        audioObj.transform.parent = this.transform;
        audioObj.transform.position = Vector3.zero;
        audioObj.defaultVolume = this.Volume;
        audioObj.channel = Channel.Fx;

        return audioObj;

    }

    private void InitPool() {
        // Guards against building the pool twice. Only the first call creates maxAudioSources
        // objects.
        if (isPoolInitialized) {
            return;
        }

        isPoolInitialized = true;

        if (free == null) {
            free = new List<AudioObj>(maxAudioSources);
        }

        if (used == null) {
            used = new List<AudioObj>(maxAudioSources);
        }

        // Pre-creates the objects so that early plays do not have to build GameObjects; each one
        // joins the free list from its own OnEnable.
        for (int i = 0; i < maxAudioSources; i++) {
            this.CreateAudioObj();
        }
    }

    public void CleanPoolExcess() {
        this.free.TrimExcess();
        this.used.TrimExcess();
    }

    /// <summary>
    /// Only objects that are in neither list get added. The list an object goes into depends on its
    /// state: a playing or paused object is in use, an idle one (none or stop) is free.
    /// </summary>
    public void AddObjectToPool(AudioObj audioObj) {
        if (!free.Exists(a => a.Equals(audioObj)) && !used.Exists(a => a.Equals(audioObj))) {
            // Subscribing here lets the end of a play return the object to the free list through
            // ReleaseObject.
            audioObj.onPlayEnd += ReleaseObject;
            if (audioObj.State == AudioState.playing || audioObj.State == AudioState.pause) {
                used.Add(audioObj);
            }

            else {
                free.Add(audioObj);
            }
        }
        else {
            Debug.LogWarning("The audioObj is already in the pool, use UnLockObject instead!");
        }
    }

    /// <summary>
    /// The object is taken out of whichever list holds it; OnDisable has already stopped it, so its
    /// state no longer tells which one that is.
    /// </summary>
    public void RemoveObjectFromPool(AudioObj audioObj) {
        used.Remove(audioObj);
        free.Remove(audioObj);

        audioObj.onPlayEnd -= ReleaseObject;

    }

    /// <summary>
    /// Takes from the front of the free list first. When the free list is empty, a new object is
    /// created, so the pool can grow past maxAudioSources and never shrinks.
    /// </summary>
    private AudioObj GetObject() {
        AudioObj audioObj;

        if (free.Count > 0) {
            audioObj = free[0];
            used.Add(audioObj);
            free.RemoveAt(0);
        }
        else {
            audioObj = CreateAudioObj();
            used.Add(audioObj);
            free.Remove(audioObj);
        }

        return audioObj;
    }

    /// <summary>
    /// The id must still be in playDictionary, because that is where the object is looked up. Ids
    /// that are unknown or already released only produce a warning.
    /// </summary>
    private void ReleaseObject(int playIdEnd, string whatsEnd) {
        AudioObj audioObj;
        if (playDictionary.TryGetValue(playIdEnd, out audioObj)) {
            used.Remove(audioObj);
            free.Add(audioObj);
            if (audioLogicDebug) {
                audioObj.name += " Stop";
            }
            // The id is removed before onPlayEnd is raised, so handlers already see IsPlaying(id)
            // return false and can reuse the freed object.
            playDictionary.Remove(playIdEnd);
            if (onPlayEnd != null) {
                onPlayEnd(playIdEnd, whatsEnd);
            }

        }
        else {
            Debug.LogWarning("PlayID : " + playIdEnd + " not found in the PlayDictionary...something went wrong.");
        }
    }

    /// <summary>
    /// The old library is unloaded first so that only one library stays loaded. Init then
    /// initializes the new library, but the pool is not rebuilt.
    /// </summary>
    private bool _LoadClipsLibraryFromResources(string clipsLibraryPath) {
        if (this.clipsLibrary != null) {
            Resources.UnloadAsset(this.clipsLibrary);
            this.clipsLibrary = null;
        }

        this.clipsLibrary = Resources.Load(clipsLibraryPath) as ClipsLibrary;

        Init();
        // Frees assets that no object references any more after the swap, such as clips of the old
        // library.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // Returns false when nothing at that Resources path loads as a ClipsLibrary, which leaves
        // clipsLibrary null.
        return clipsLibrary != null;
    }

    private bool _SetPlayingVolume(int playID, float targetVolume) {
        if (playDictionary.ContainsKey(playID)) {
            playDictionary[playID].SetVolume(targetVolume);
            return true;
        }
        else {
            return false;
        }
    }

    private bool _SetAudioSource(int playID, AudioSet audioSet) {
        if (playDictionary.ContainsKey(playID)) {
            playDictionary[playID].SetAudioSource(audioSet);
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Uses the same name rule as IsPlaying(string) but counts every match, paused ones included.
    /// </summary>
    private int HowManyArePlaying(string name) {
        return used.FindAll(p => p.clip.clipName.Equals(name) && p.playlist == null || ( p.playlist != null && p.playlist.playlistName.Equals(name) )).Count;
    }

    private int _Play(string clip, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null) {
        try {
            AudioPlaylist audioPlaylist;

            // Playlists are looked up before clips, so a playlist wins over a clip with the same
            // name. _CreatePlaylist refuses to create a playlist with a clip's name.
            if (clipsLibrary.playlists.TryGetValue(clip, out audioPlaylist)) {
                return _PlayPlaylist(audioPlaylist, transform.position, fadeInTime, loop, audioSetOverride, t);

            }
            else if (clipsLibrary.clips.ContainsKey(clip)) {
                return _PlayClip(clipsLibrary.clips[clip], transform.position, fadeInTime, loop, audioSetOverride, t);
            }
            else {
                if (audioLogicDebug) {
                    Debug.LogWarning("Cannot play " + clip + ". It doesn't exists in ClipsLibrary or Playlists.");
                }
                return 0;
            }
        }

        catch (Exception ex) {
            Debug.Log(ex.ToString());
            return 0;
        }
    }

    private int _Play(string clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null) {
        try {
            AudioPlaylist audioPlaylist;
            if (clipsLibrary.playlists.TryGetValue(clip, out audioPlaylist)) {
                return _PlayPlaylist(audioPlaylist, emitter, fadeInTime, loop, audioSetOverride, t);
            }

            else if (clipsLibrary.clips.ContainsKey(clip)) {
                return _PlayClip(clipsLibrary.clips[clip], emitter, fadeInTime, loop, audioSetOverride, t);
            }

            else {
                if (audioLogicDebug) {
                    Debug.LogWarning("Cannot play " + clip + ". It doesn't exists in ClipsLibrary or Playlists.");
                }
                return 0;
            }
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            return 0;
        }
    }

    private int _Play(string clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null) {
        try {
            AudioPlaylist audioPlaylist;
            if (clipsLibrary.playlists.TryGetValue(clip, out audioPlaylist)) {
                return _PlayPlaylist(audioPlaylist, position, fadeInTime, loop, audioSetOverride, t);
            }

            else if (clipsLibrary.clips.ContainsKey(clip)) {
                return _PlayClip(clipsLibrary.clips[clip], position, fadeInTime, loop, audioSetOverride, t);
            }

            else {
                if (audioLogicDebug) {
                    Debug.LogWarning("Cannot play " + clip + ". It doesn't exists in ClipsLibrary or Playlists.");
                }
                return 0;
            }
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            return 0;
        }
    }

    /// <summary>
    /// The id is read once and then used for the object's play, the dictionary key and the debug
    /// name, so all three agree.
    /// </summary>
    private int _PlayClip(ClipAudio clip, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null) {
        AudioObj audioObj = GetObject();
        int playSecID = playID;
        if (audioLogicDebug) {
            audioObj.name = playSecID.ToString();
        }


        // Play runs before the id is added to the dictionary, and PlayAfter and Pause run after
        // it, so a delay or pause applies to a clip that has already started.
        audioObj.Play(playSecID, clip, fadeInTime, loop, audioSetOverride);
        // Dictionary.Add throws on a key that is already present, so the ids must not repeat while
        // they are still registered.
        playDictionary.Add(playSecID, audioObj);

        audioObj.StartFollow(emitter);

        if (t != null) {
            audioObj.PlayAfter(t.Value);
        }

        // The paused check uses the channel from the clip's own audioSet, not from
        // audioSetOverride. A clip started while its channel is paused begins paused.
        if (pausedChannels[(int)clip.audioSet.channel])
            audioObj.Pause();
        return playSecID;
    }

    private int _PlayClip(ClipAudio clip, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null) {
        AudioObj audioObj = GetObject();
        int playSecID = playID;

        if (audioLogicDebug) {
            audioObj.name = playSecID.ToString();
        }

        audioObj.Play(playSecID, clip, fadeInTime, loop, audioSetOverride);
        playDictionary.Add(playSecID, audioObj);

        // A fixed position is set once here, whereas the Transform overload keeps following its
        // emitter.
        audioObj.transform.position = position;

        if (t != null) {
            audioObj.PlayAfter(t.Value);
        }
        if (pausedChannels[(int)clip.audioSet.channel]) {
            audioObj.Pause();
        }
        return playSecID;
    }

    private int _PlayPlaylist(AudioPlaylist playlist, Transform emitter, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null) {
        try {
            AudioObj audioObj = GetObject();
            int playSecID = playID;
            // This writes to the shared playlist instance, so the fade time stays on the playlist
            // and applies to any later play of it.
            playlist.fadeTime = fadeInTime;
            // The object gets the id before it is known whether the playlist can play. On failure,
            // 0 is returned, the id is not added to the dictionary and the object is free again.
            bool play = audioObj.PlayPlaylist(playSecID, playlist, audioSetOverride);
            if (play) {
                if (audioLogicDebug) {
                    audioObj.name = playSecID.ToString();
                }

                playDictionary.Add(playSecID, audioObj);

                audioObj.StartFollow(emitter);

                if (t != null) {
                    audioObj.PlayAfter(t.Value);
                }
                if (pausedChannels[(int)audioObj.channel]) {
                    audioObj.Pause();
                }
                return playSecID;
            }
            else {
                used.Remove(audioObj);
                free.Add(audioObj);
                return 0;
            }
        }

        catch (Exception ex) {
            Debug.Log(ex.ToString());
            return 0;
        }
    }

    private int _PlayPlaylist(AudioPlaylist playlist, Vector3 position, float fadeInTime, bool loop, AudioSet audioSetOverride = null, float? t = null) {
        try {
            AudioObj audioObj = GetObject();
            int playSecID = playID;
            playlist.fadeTime = fadeInTime;
            bool play = audioObj.PlayPlaylist(playSecID, playlist, audioSetOverride);
            if (play) {
                if (audioLogicDebug) {
                    audioObj.name = playSecID.ToString();
                }

                playDictionary.Add(playSecID, audioObj);

                audioObj.transform.position = position;

                if (t != null) {
                    audioObj.PlayAfter(t.Value);
                }
                if (pausedChannels[(int)audioObj.channel]) {
                    audioObj.Pause();
                }
                return playSecID;
            }
            else {
                used.Remove(audioObj);
                free.Add(audioObj);
                return 0;
            }
        }

        catch (Exception ex) {
            Debug.Log(ex.ToString());
            return 0;
        }
    }

    /// <summary>
    /// With exceptMusic, only objects whose channel is Music are skipped. Playlists need
    /// StopPlaylist instead of Stop.
    /// </summary>
    private void _StopAllAudio(bool exceptMusic) {
        try {
            for (int i = 0; i < used.Count; i++) {
                if (!exceptMusic) {
                    if (used[i].playlist != null) {
                        used[i].StopPlaylist();
                    }
                    else {
                        used[i].Stop();
                    }
                }
                else if (used[i].channel != Channel.Music) {
                    if (used[i].playlist != null) {
                        used[i].StopPlaylist();
                    }
                    else {
                        used[i].Stop();
                    }
                }
            }
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            if (audioLogicDebug) {
                Debug.Log("Error trying to stop all the audio source ");
            }
        }
    }

    /// <summary>
    /// With exceptMusic, the Music pause flag is left as it was. The other three channels are
    /// always flagged as paused.
    /// </summary>
    private void _PauseAllAudio(bool exceptMusic) {
        try {
            if (!exceptMusic) {
                _PauseChannel(Channel.Music);
            }
            _PauseChannel(Channel.Fx);
            _PauseChannel(Channel.Voice);
            _PauseChannel(Channel.None);
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            if (audioLogicDebug) {
                Debug.Log("Error trying to pause all the audio source ");
            }
        }
    }

    /// <summary>
    /// Clears the pause flag of all four channels, Music included, so later plays are no longer
    /// started paused.
    /// </summary>
    private void _UnPauseAllAudio() {
        try {
            _UnPauseChannel(Channel.Music);
            _UnPauseChannel(Channel.Fx);
            _UnPauseChannel(Channel.Voice);
            _UnPauseChannel(Channel.None);
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            if (audioLogicDebug) {
                Debug.LogWarning("Error trying to stop all the audio source ");
            }
        }
    }

    /// <summary>
    /// Only the first object matched by name is stopped.
    /// </summary>
    private void _Stop(string whatToStop) {
        int whatToStopId = IsPlaying(whatToStop);
        if (whatToStopId != 0) {
            if (playDictionary[whatToStopId].playlist != null) {
                playDictionary[whatToStopId].StopPlaylist();
            }
            else {
                playDictionary[whatToStopId].Stop();
            }
        }
        else if (audioLogicDebug) {
            Debug.LogWarning("No audio to stop or " + whatToStop + " not exists in CLipsLibrary or Playlists");
        }
    }

    private void _Stop(string whatToStop, float fadeOutTime) {
        int whatToStopId = IsPlaying(whatToStop);
        if (whatToStopId != 0) {
            if (playDictionary[whatToStopId].playlist != null) {
                playDictionary[whatToStopId].StopPlaylist(fadeOutTime);
            }
            else {
                playDictionary[whatToStopId].Stop(fadeOutTime);
            }
        }
        else if (audioLogicDebug) {
            Debug.LogWarning("No audio to stop or " + whatToStop + " not exists in CLipsLibrary or Playlists");
        }

    }

    /// <summary>
    /// IsPlaying filters out unknown and already stopped ids before the object is looked up.
    /// </summary>
    private void _Stop(int id) {
        try {
            if (IsPlaying(id)) {
                AudioObj audioObj;
                playDictionary.TryGetValue(id, out audioObj);
                if (audioObj.playlist != null) {
                    audioObj.StopPlaylist();
                }
                else {
                    audioObj.Stop();
                }
            }
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            if (audioLogicDebug) {
                Debug.LogWarning("Error trying to stop the playID " + id);
            }
        }
    }

    private void _Stop(int id, float fadeOutTime) {
        try {
            if (IsPlaying(id)) {
                AudioObj audioObj;
                playDictionary.TryGetValue(id, out audioObj);
                if (audioObj.playlist != null) {
                    audioObj.StopPlaylist(fadeOutTime);
                }
                else {
                    audioObj.Stop(fadeOutTime);
                }
            }
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            if (audioLogicDebug) {
                Debug.LogWarning("Error trying to stop the playID " + id);
            }
        }
    }

    private void _StopChannel(Channel channel) {
        // FindAll gives a separate list to loop over, so the used list can change while objects
        // are stopped.
        List<AudioObj> rl = used.FindAll(s => s.channel == channel);
        for (int i = 0; i < rl.Count; i++) {
            if (rl[i].playlist != null) {
                rl[i].StopPlaylist();
            }
            else {
                rl[i].Stop();
            }
        }
    }

    private void _StopChannel(Channel channel, float fadeOut) {
        List<AudioObj> rl = used.FindAll(s => s.channel == channel);
        for (int i = 0; i < rl.Count; i++) {
            if (rl[i].playlist != null) {
                rl[i].StopPlaylist(fadeOut);
            }
            else {
                rl[i].Stop(fadeOut);
            }
        }
    }

    private void _Pause(string whatToPause) {
        int whatToPauseId = IsPlaying(whatToPause);
        if (whatToPauseId != 0) {
            playDictionary[whatToPauseId].Pause();
        }
        else if (audioLogicDebug) {
            Debug.LogWarning("No audio to stop or " + whatToPause + " not exists in CLipsLibrary or Playlists");
        }
    }

    /// <summary>
    /// An id that is not playing, such as one that has ended, only gives the warning.
    /// </summary>
    private void _Pause(int whatToPause) {
        if (playDictionary.ContainsKey(whatToPause)) {
            playDictionary[whatToPause].Pause();
        }
        else if (audioLogicDebug) {
            Debug.LogWarning("No audio to stop or " + whatToPause + " not exists in CLipsLibrary or Playlists");
        }
    }

    private void _PauseChannel(Channel channel) {
        try {
            // The flag is set before the loop, so sounds started later on this channel also begin
            // paused.
            pausedChannels[(int)channel] = true;
            List<AudioObj> rl = used.FindAll(s => s.channel == channel);
            for (int i = 0; i < rl.Count; i++) {
                rl[i].Pause();
            }
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            if (audioLogicDebug) {
                Debug.LogWarning("No audio to pause in channel: " + channel.ToString());
            }
        }
    }

    private void _UnPause(string whatToUnPause) {
        int whatToUnPauseId = IsPlaying(whatToUnPause);
        if (whatToUnPauseId != 0) {
            playDictionary[whatToUnPauseId].UnPause();
        }
        else if (audioLogicDebug) {
            Debug.LogWarning("No audio to stop or " + whatToUnPause + " not exists in CLipsLibrary or Playlists");
        }
    }

    /// <summary>
    /// As in _Pause(int), an id that is not playing only gives the warning.
    /// </summary>
    private void _UnPause(int whatToUnPauseId) {
        if (playDictionary.ContainsKey(whatToUnPauseId)) {
            playDictionary[whatToUnPauseId].UnPause();
        }
        else if (audioLogicDebug) {
            Debug.LogWarning("No audio to stop or " + whatToUnPauseId + " not exists in CLipsLibrary or Playlists");
        }
    }

    private void _UnPauseChannel(Channel channel) {
        try {
            // The flag is cleared first, so new plays on this channel are no longer paused.
            pausedChannels[(int)channel] = false;
            List<AudioObj> rl = used.FindAll(s => s.channel == channel);
            for (int i = 0; i < rl.Count; i++) {
                rl[i].UnPause();
            }
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            if (audioLogicDebug) {
                Debug.LogWarning("No audio to unpause in channel: " + channel.ToString());
            }
        }
    }

    private bool _FadeVolume(int playID, float targetVolume, float fadeTime) {
        if (playDictionary.ContainsKey(playID)) {
            playDictionary[playID].Fade(targetVolume, fadeTime);
            return true;
        }
        else {
            if (audioLogicDebug) {
                Debug.LogWarning("No audio to stop with id " + playID);
            }
            return false;
        }
    }

    private bool _FadeVolume(string clipName, float targetVolume, float fadeTime) {
        int whatToStopId = IsPlaying(clipName);
        if (whatToStopId != 0) {
            playDictionary[whatToStopId].Fade(targetVolume, fadeTime);
            return true;
        }
        else {
            if (audioLogicDebug) {
                Debug.LogWarning("No audio to stop or " + clipName + " not exists in ClipsLibrary or Playlists");
            }
            return false;
        }
    }

    /// <summary>
    /// Returns true even when no object is on the channel. It returns false only when an exception
    /// is caught.
    /// </summary>
    private bool _FadeVolume(Channel channel, float targetVolume, float fadeTime) {
        try {
            List<AudioObj> rl = used.FindAll(s => s.channel == channel);
            for (int i = 0; i < rl.Count; i++) {
                rl[i].Fade(targetVolume, fadeTime);
            }
            return true;
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            if (audioLogicDebug) {
                Debug.LogWarning("No audio to unpause in channel: " + channel.ToString());
            }
            return false;
        }
    }

    /// <summary>
    /// A name already used by a clip is refused, since _Play would find the playlist first. A
    /// playlist with the same name is overwritten. An empty prefix matches every clip key.
    /// </summary>
    private AudioPlaylist _CreatePlaylist(string name, string clipNamePrefix) {
        try {
            if (!clipsLibrary.clips.ContainsKey(name)) {
                List<ClipAudio> ap = new List<ClipAudio>();
                foreach (string key in clipsLibrary.clips.Keys) {
                    // The clips are added in the dictionary's key order.
                    if (key.StartsWith(clipNamePrefix)) {
                        ap.Add(clipsLibrary.clips[key]);
                    }
                }
                // When no key starts with the prefix, null is returned and the playlists stay as
                // they were.
                if (ap.Count > 0) {
                    AudioPlaylist lis = new AudioPlaylist(name, ap);
                    if (clipsLibrary.playlists.ContainsKey(name)) {
                        if (audioLogicDebug) {
                            Debug.LogWarning("Playlist with name " + name + " already exists. Overwriting!");
                        }
                        clipsLibrary.playlists[name] = lis;
                    }
                    else {
                        clipsLibrary.playlists.Add(name, lis);
                    }
                    return lis;
                }
            }
            if (audioLogicDebug) {
                Debug.LogWarning(name + " playlist creation went wrong. The name is already taken by a ClipAudio in the ClipsLibrary");
            }
            return null;
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            return null;
        }
    }

    private AudioPlaylist _CreatePlaylist(string name, List<string> playlistString) {
        try {
            if (!clipsLibrary.clips.ContainsKey(name)) {
                // Names missing from the library are dropped one by one. If all of them are
                // missing, an empty playlist is still stored and returned.
                if (playlistString.Count > 0) {
                    List<ClipAudio> ap = new List<ClipAudio>(playlistString.Count);
                    for (int i = 0; i < playlistString.Count; i++) {
                        if (clipsLibrary.clips.ContainsKey(playlistString[i])) {
                            ap.Add(clipsLibrary.clips[playlistString[i]]);
                        }
                        else if (audioLogicDebug) {
                            Debug.LogWarning(playlistString[i] + " doesn't exists in the clips library, removed from playlist " + name);
                        }
                    }
                    AudioPlaylist lis = new AudioPlaylist(name, ap);
                    if (clipsLibrary.playlists.ContainsKey(name)) {
                        if (audioLogicDebug) {
                            Debug.LogWarning("Playlist with name " + name + " already exists. Overwriting!");
                        }
                        clipsLibrary.playlists[name] = lis;
                    }
                    else {
                        clipsLibrary.playlists.Add(name, lis);
                    }
                    return lis;
                }
            }
            if (audioLogicDebug) {
                Debug.LogWarning(name + " playlist creation went wrong. The name is already taken by a ClipAudio in the ClipsLibrary or the list of track is empty");
            }
            return null;
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            return null;
        }
    }

    private ClipAudio _GetClip(string clipName) {
        try {
            if (clipsLibrary.clips.ContainsKey(clipName)) {
                return clipsLibrary.clips[clipName];
            }
            else {
                return null;
            }
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            return null;
        }
    }

    private AudioPlaylist _GetPlaylist(string playlistName) {
        try {
            if (clipsLibrary.playlists.ContainsKey(playlistName)) {
                return clipsLibrary.playlists[playlistName];
            }
            else {
                return null;
            }
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            return null;
        }
    }

    //INSPECTOR
    public void ShowCurrentPlayInspector() {
        if (used != null) {
            for (int i = 0; i < used.Count; i++) {
                GUILayout.BeginVertical();
                if (used[i].clip != null) //prevent crash on stop()
                {
                    GUILayout.BeginVertical("Box");
                    GUILayout.Box(GUIContent.none, GUIStyle.none, GUILayout.ExpandWidth(true));
                    GUILayout.EndVertical();
                    Rect r = GUILayoutUtility.GetLastRect();
                    float h = 0;

                    // PlayingTime already counts game seconds; the clip's length is divided by
                    // pitch. For example, 3 s played of a 6 s clip at pitch 1 gives f = 0.5, a bar
                    // half the width; at pitch 2 the clip lasts 3 s and f = 1.
                    float t1 = used[i].PlayingTime;
                    float t2 = used[i].clip.audioClip.length / used[i].GetComponent<AudioSource>().pitch;
                    float f = t1 / t2;

                    Rect r2 = new Rect(r.x, r.y, r.width * f, r.height);
                    string info = "";

                    if (used[i].playlist != null) {
                        // The number in brackets is the clip's index in the playlist, found by
                        // clip name. It is -1 when the clip is not in the playlist.
                        info = string.Format("{0:d} {1}-{2} {3}/{4} [sec]", used[i].id, used[i].playlist.playlistName + "[" + used[i].playlist.playlist.FindIndex(s => string.Equals(s.clipName, used[i].clip.clipName)) + "]", used[i].clip.clipName, t1.ToString("0.00"), t2.ToString("0.00"));
                        GUI.backgroundColor = Color.cyan;
                    }
                    else {
                        info = string.Format("{0:d}  {1}  {2}/{3} [sec]", used[i].id, used[i].clip.clipName, t1.ToString("0.00"), t2.ToString("0.00"));
                        GUI.backgroundColor = Color.green;
                    }

                    GUI.Box(r2, GUIContent.none, new GUIStyle("Box"));
                    GUI.Label(new Rect(r.x + 7, r.y + h, r.width, r.height), info);
                    // Restores the default colour so the cyan or green does not carry over into
                    // later GUI drawing.
                    GUI.backgroundColor = Color.white;

                }
                GUILayout.EndVertical();
            }
        }
    }
}
