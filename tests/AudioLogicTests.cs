using System.Collections.Generic;
using AudioLogicUtility;
using UnityEngine;
using Xunit;

public class AudioLogicTests : EngineTest {
    /// <summary>The pooled object playing this id.</summary>
    private static AudioObj Obj(int id) {
        foreach (AudioObj obj in Object.FindObjectsOfType<AudioObj>()) {
            if (obj.clip != null && obj.id == id) {
                return obj;
            }
        }
        return null;
    }

    private static AudioSource Source(int id) { return Obj(id).GetComponent<AudioSource>(); }

    /// <summary>
    /// Same as the two-argument Clip, but moved to the given channel, so that channel's volume,
    /// pause, stop and fade calls reach it.
    /// </summary>
    private static ClipAudio Clip(string name, float seconds, Channel channel) {
        ClipAudio clip = Clip(name, seconds);
        clip.audioSet.channel = channel;
        return clip;
    }

    [Fact]
    public void PlayByNameEndsWithOnPlayEnd() {
        Logic(Clip("beep", 1f));
        List<string> ended = new List<string>();
        AudioLogic.OnPlayEnd handler = (id, what) => ended.Add(id + " " + what);
        AudioLogic.onPlayEnd += handler;
        try {
            int id = AudioLogic.Play("beep", 0f, false);
            Assert.True(id > 0);
            Assert.True(AudioLogic.IsPlaying(id));
            Assert.Equal(id, AudioLogic.IsPlaying("beep"));
            // The clip lasts 1 s. At 0.5 s it still plays and no end is reported. By 1.1 s it has
            // ended, onPlayEnd has fired once with the id and the clip name, and both forms of
            // IsPlaying report nothing.
            EngineLoop.Run(0.5f);
            Assert.Empty(ended);
            EngineLoop.Run(0.6f);
            Assert.Equal(new[] { id + " beep" }, ended);
            Assert.False(AudioLogic.IsPlaying(id));
            Assert.Equal(0, AudioLogic.IsPlaying("beep"));
        }
        finally {
            AudioLogic.onPlayEnd -= handler;
        }
    }

    [Fact]
    public void PlayAtEmitterOrPointWithFadeInLoopAndDelay() {
        ClipAudio step = Clip("step", 1f);
        Logic(step, Clip("song", 2f));
        GameObject emitter = new GameObject("emitter");
        emitter.transform.position = new Vector3(1f, 2f, 3f);
        // The pool's one object ends this clip still fading in and following; the next play on it
        // takes neither.
        AudioLogic.Play("step", emitter.transform, 3f, false);
        // Step lasts 1 s but fades in over 3 s, so at 1.1 s it has ended part way through its
        // fade.
        EngineLoop.Run(1.1f);
        // A 1 s fade-in: volume 0 at the start, between 0.4 and 0.6 at 0.5 s, and full at 1.1 s.
        // Its position stays at the origin because this play has no emitter.
        int fading = AudioLogic.Play("song", 1f, false);
        Assert.Equal(0f, Source(fading).volume);
        EngineLoop.Run(0.5f);
        Assert.InRange(Source(fading).volume, 0.4f, 0.6f);
        Assert.Equal(Vector3.zero, Obj(fading).transform.position);
        EngineLoop.Run(0.6f);
        Assert.Equal(1f, Source(fading).volume);

        // Following tracks the emitter's transform each frame, so after the move it sits at (4, 4,
        // 4). AtPoint keeps the fixed point it was given.
        int following = AudioLogic.Play("step", emitter.transform, 0f, false);
        int atPoint = AudioLogic.Play(step, new Vector3(5f, 0f, 0f), 0f, false);
        EngineLoop.Frame();
        emitter.transform.position = new Vector3(4f, 4f, 4f);
        EngineLoop.Frame();
        Assert.Equal(new Vector3(4f, 4f, 4f), Obj(following).transform.position);
        Assert.Equal(new Vector3(5f, 0f, 0f), Obj(atPoint).transform.position);
        // Lets both 1 s plays end before the next part.
        EngineLoop.Run(1f);

        int looping = AudioLogic.Play(step, 0f, true);
        // The delayed play already holds an object and its clip during the 0.5 s wait, so Source
        // works at 0.4 s although nothing sounds yet. It starts by 0.6 s. Lasting 1 s from then,
        // it still plays at 1.3 s and is over at 1.7 s, while the looping play goes on.
        int delayed = AudioLogic.PlayDelayed(0.5f, "step", 0f, false);
        EngineLoop.Run(0.4f);
        Assert.False(Source(delayed).isPlaying);
        EngineLoop.Run(0.2f);
        Assert.True(Source(delayed).isPlaying);
        EngineLoop.Run(0.7f);
        Assert.True(AudioLogic.IsPlaying(delayed));
        EngineLoop.Run(0.4f);
        Assert.False(AudioLogic.IsPlaying(delayed));
        Assert.True(AudioLogic.IsPlaying(looping));
    }

    [Fact]
    public void PlayCappedCountsEachPlayOnce() {
        Logic(Clip("shot", 1f));
        // Both plays of shot count toward the cap of 2, whether started by name alone or at a
        // point, so the third is refused with 0. Once both 1 s plays end, a cap of 1 admits
        // exactly one more.
        Assert.NotEqual(0, AudioLogic.PlayCapped(2, "shot", 0f, false));
        Assert.NotEqual(0, AudioLogic.PlayCapped(2, "shot", Vector3.zero, 0f, false));
        Assert.Equal(0, AudioLogic.PlayCapped(2, "shot", 0f, false));
        EngineLoop.Run(1.1f);
        Assert.NotEqual(0, AudioLogic.PlayCapped(1, "shot", 0f, false));
        Assert.Equal(0, AudioLogic.PlayCapped(1, "shot", 0f, false));
    }

    [Fact]
    public void StopPauseAndUnPauseByIdNameChannelAndAll() {
        Logic(Clip("fx", 5f), Clip("music", 5f, Channel.Music), Clip("voice", 5f, Channel.Voice));
        int fx = AudioLogic.Play("fx", 0f, false);
        int music = AudioLogic.Play("music", 0f, false);
        // Pausing stops the source, but the play still counts for IsPlaying. Pause and unpause act
        // on the same play whether called by id or by name, in any mix.
        AudioLogic.Pause(fx);
        Assert.False(Source(fx).isPlaying);
        Assert.True(AudioLogic.IsPlaying(fx));
        AudioLogic.UnPause("fx");
        Assert.True(Source(fx).isPlaying);
        AudioLogic.Pause("fx");
        AudioLogic.UnPause(fx);
        Assert.True(Source(fx).isPlaying);

        // A paused channel also pauses what starts on it later.
        AudioLogic.PauseChannel(Channel.Music);
        int later = AudioLogic.Play("music", 0f, false);
        AudioLogic.CreatePlaylist("tunes", "mus");
        AudioSet onMusic = new AudioSet();
        onMusic.channel = Channel.Music;
        int tunes = AudioLogic.Play("tunes", 0f, false, onMusic);
        // Without an override, a playlist's track plays with its clip's own set, here on Music.
        int ownSet = AudioLogic.Play("tunes", 0f, false);
        // Every play on Music stays silent while the channel is paused: the one started before the
        // pause, the one started during it, and both playlist plays. Unpausing then resumes music,
        // later and tunes.
        Assert.False(Source(ownSet).isPlaying);
        Assert.False(Source(music).isPlaying);
        Assert.False(Source(later).isPlaying);
        Assert.False(Source(tunes).isPlaying);
        AudioLogic.UnPauseChannel(Channel.Music);
        Assert.True(Source(music).isPlaying && Source(later).isPlaying && Source(tunes).isPlaying);

        // A 1 s fade-out: half way through, the volume is near 0.5, and after 1.1 s the play is
        // over. Pausing and unpausing the finished id afterwards must not throw.
        AudioLogic.Stop(fx, 1f);
        EngineLoop.Run(0.5f);
        Assert.InRange(Source(fx).volume, 0.3f, 0.7f);
        EngineLoop.Run(0.6f);
        Assert.False(AudioLogic.IsPlaying(fx));
        AudioLogic.Pause(fx);
        AudioLogic.UnPause(fx);

        // Stop by name is expected to end music but leave later running, even though later is a
        // second play of the same clip started afterwards.
        AudioLogic.Stop("music");
        EngineLoop.Frame();
        Assert.False(AudioLogic.IsPlaying(music));
        Assert.True(AudioLogic.IsPlaying(later));

        int voice = AudioLogic.Play("voice", 0f, false);
        // Stopping a channel with a 0.5 s fade ends its play within 0.6 s.
        AudioLogic.StopChannel(Channel.Voice, 0.5f);
        EngineLoop.Run(0.6f);
        Assert.False(AudioLogic.IsPlaying(voice));

        int fx2 = AudioLogic.Play("fx", 0f, false);
        // With true, pausing and stopping everything leave later, the play on the Music channel,
        // going. With false, StopAllAudio ends it too.
        AudioLogic.PauseAllAudio(true);
        Assert.False(Source(fx2).isPlaying);
        Assert.True(Source(later).isPlaying);
        AudioLogic.UnPauseAllAudio();
        AudioLogic.StopAllAudio(true);
        EngineLoop.Frame();
        Assert.False(AudioLogic.IsPlaying(fx2));
        Assert.True(AudioLogic.IsPlaying(later));
        AudioLogic.StopAllAudio(false);
        EngineLoop.Frame();
        Assert.False(AudioLogic.IsPlaying(later));
    }

    [Fact]
    public void VolumesFadesAndAudioSet() {
        AudioLogic logic = Logic(Clip("fx", 5f), Clip("music", 5f, Channel.Music), Clip("voice", 5f, Channel.Voice));
        int fx = AudioLogic.Play("fx", 0f, false);
        int music = AudioLogic.Play("music", 0f, false);
        int voice = AudioLogic.Play("voice", 0f, false);
        // The expected volumes are Volume times the channel volume: fx 0.5 x 0.5 = 0.25 and music
        // 0.5 x 0 = 0. Voice is 0.5 even though VoiceVolume is 2, so a channel volume above 1 acts
        // as 1.
        logic.Volume = 0.5f;
        logic.SoundVolume = 0.5f;
        logic.MusicVolume = 0f;
        logic.VoiceVolume = 2f;
        Assert.Equal(0.25f, Source(fx).volume);
        Assert.Equal(0f, Source(music).volume);
        Assert.Equal(0.5f, Source(voice).volume);

        // A play volume scales on top of the channel volumes: 0.4 x 0.25 = 0.1. An id that never
        // played gives false.
        Assert.True(AudioLogic.SetPlayingVolume(fx, 0.4f));
        Assert.Equal(0.1f, Source(fx).volume, 5);
        Assert.False(AudioLogic.SetPlayingVolume(12345, 0.4f));

        logic.Volume = 1f;
        // With Volume at 1, the fades end as follows. Voice is 0.5 x 1 = 0.5. Fx is 1 x
        // SoundVolume 0.5 = 0.5, replacing the earlier 0.4. Music is 1 x MusicVolume 0 = 0 until
        // MusicVolume becomes 1, which reaches the playing source at once.
        Assert.True(AudioLogic.FadeVolume(voice, 0.5f, 1f));
        Assert.True(AudioLogic.FadeVolume("fx", 1f, 1f));
        Assert.True(AudioLogic.FadeVolume(Channel.Music, 1f, 1f));
        EngineLoop.Run(1.1f);
        Assert.Equal(0.5f, Source(voice).volume);
        Assert.Equal(0.5f, Source(fx).volume);
        Assert.Equal(0f, Source(music).volume);
        logic.MusicVolume = 1f;
        Assert.Equal(1f, Source(music).volume);

        // Pitch 12 gives a source pitch of 2, and the set volume of 0.8 times SoundVolume 0.5
        // gives 0.4.
        AudioSet set = new AudioSet();
        set.pitch = 12;
        set.volume = 0.8f;
        Assert.True(AudioLogic.SetAudioSource(fx, set));
        Assert.Equal(2f, Source(fx).pitch, 4);
        Assert.Equal(0.4f, Source(fx).volume, 4);

        // A new play is scaled by its own channel, not by the one its object had before.
        logic.VoiceVolume = 0f;
        Assert.Equal(0f, Source(AudioLogic.Play("voice", 0f, false)).volume);
    }

    [Fact]
    public void PlaylistsInEachOption() {
        Logic(Clip("song1", 1f), Clip("song2", 1f), Clip("song3", 1f), Clip("fx", 1f));
        // A prefix gathers the three clips whose names start with song. A playlist named like an
        // existing clip gives null, and so does a prefix with no match. The list form drops names
        // that have no clip and keeps the given order.
        AudioPlaylist songs = AudioLogic.CreatePlaylist("songs", "song");
        Assert.Equal(3, songs.playlist.Count);
        Assert.Same(songs, AudioLogic.GetPlaylist("songs"));
        Assert.Null(AudioLogic.CreatePlaylist("fx", "song"));
        Assert.Null(AudioLogic.CreatePlaylist("none", "zzz"));
        AudioPlaylist mix = AudioLogic.CreatePlaylist("mix", new List<string> { "song3", "missing", "song1" });
        Assert.Equal(new[] { "song3", "song1" }, mix.playlist.ConvertAll(c => c.clipName));
        // Here GetClip gives null for a playlist name.
        Assert.Equal("fx", AudioLogic.GetClip("fx").clipName);
        Assert.Null(AudioLogic.GetClip("songs"));
        // A playlist with no clip plays nothing, and its object goes back to the pool clean.
        AudioLogic.CreatePlaylist("ghost", new List<string> { "nope" });
        Assert.Equal(0, AudioLogic.Play("ghost", 0f, false));
        int fx = AudioLogic.Play("fx", 0f, false);
        Assert.Equal(fx, AudioLogic.IsPlaying("fx"));
        AudioLogic.Stop(fx);
        EngineLoop.Frame();

        List<string> ended = new List<string>();
        AudioLogic.OnPlayEnd handler = (id, what) => ended.Add(what);
        AudioLogic.onPlayEnd += handler;
        try {
            // Starting at track 1, onceContinuous plays song2, then song3, then wraps to song1;
            // the tracks are sampled at 0.5, 1.5 and 2.5 s. It reports one end, named after the
            // playlist, once all three are done.
            songs.option = PlaylistOption.onceContinuous;
            songs.startTrack = 1;
            int id = AudioLogic.Play("songs", 0f, false);
            List<string> heard = new List<string>();
            EngineLoop.Run(0.5f);
            for (int i = 0; i < 3; i++) {
                heard.Add(Obj(id).clip.clipName);
                EngineLoop.Run(1f);
            }
            Assert.Equal(new[] { "song2", "song3", "song1" }, heard);
            Assert.Equal(new[] { "songs" }, ended);
            Assert.Equal(0, AudioLogic.IsPlaying("songs"));

            // SingleTrack plays only the start track, so it ends with that 1 s clip. OnceRandom
            // also ends after one 1 s track.
            songs.option = PlaylistOption.singleTrack;
            id = AudioLogic.Play("songs", 0f, false);
            Assert.Equal("song2", Obj(id).clip.clipName);
            EngineLoop.Run(1.1f);
            Assert.False(AudioLogic.IsPlaying(id));

            songs.option = PlaylistOption.onceRandom;
            id = AudioLogic.Play("songs", 0f, false);
            EngineLoop.Run(1.1f);
            Assert.False(AudioLogic.IsPlaying(id));

            // The continuous options still play after 4.5 s, past all three tracks, so they go
            // round again. Each is then stopped by name, and that stop also fires onPlayEnd: 1 + 1
            // + 1 + 2 = 5 ends.
            foreach (PlaylistOption option in new[] { PlaylistOption.continuous, PlaylistOption.continuousRandom }) {
                songs.option = option;
                id = AudioLogic.Play("songs", 0f, false);
                EngineLoop.Run(4.5f);
                Assert.Equal(id, AudioLogic.IsPlaying("songs"));
                AudioLogic.Stop("songs");
                EngineLoop.Frame();
            }
            Assert.Equal(5, ended.Count);
        }
        finally {
            AudioLogic.onPlayEnd -= handler;
        }
    }

    [Fact]
    public void CrossFadeOverlapsTheTwoSounds() {
        Logic(Clip("day", 5f), Clip("night", 5f));
        int day = AudioLogic.Play("day", 0f, false);
        // Day fades out and night fades in over the same 1 s, so at half time both sit near 0.5.
        // Afterwards day is over and night plays at full volume.
        int night = AudioLogic.CrossFade(day, "night", 1f, false);
        EngineLoop.Run(0.5f);
        Assert.InRange(Source(day).volume, 0.4f, 0.6f);
        Assert.InRange(Source(night).volume, 0.4f, 0.6f);
        EngineLoop.Run(0.6f);
        Assert.False(AudioLogic.IsPlaying(day));
        Assert.Equal(1f, Source(night).volume);
        // The named form starts day at a point, looping, and ends night within its 0.5 s fade.
        int back = AudioLogic.CrossFade("night", "day", new Vector3(1f, 0f, 0f), 0.5f, true);
        EngineLoop.Run(0.6f);
        Assert.Equal(0, AudioLogic.IsPlaying("night"));
        Assert.Equal(back, AudioLogic.IsPlaying("day"));
    }

    [Fact]
    public void LoadALibraryFromResources() {
        Logic(Clip("old", 1f));
        ClipsLibrary library = ScriptableObject.CreateInstance<ClipsLibrary>();
        library.clipsList.Add(Clip("new", 1f));
        Resources.Register("Audio/Library", library);
        // Loading a library replaces the old one, so old no longer plays. A failed load leaves no
        // clips, so new stops playing too.
        Assert.True(AudioLogic.LoadClipsLibraryFromResources("Audio/Library"));
        Assert.NotEqual(0, AudioLogic.Play("new", 0f, false));
        Assert.Equal(0, AudioLogic.Play("old", 0f, false));
        Assert.False(AudioLogic.LoadClipsLibraryFromResources("Audio/Missing"));
        Assert.Equal(0, AudioLogic.Play("new", 0f, false));
    }

    [Fact]
    public void InspectorShowsWhatPlays() {
        // Pitch 12 doubles the speed, so after 0.5 s the 2 s clip shows 0.50 of 1.00 s. A playlist
        // line shows its name, the track index and the clip, with the clip's own length.
        ClipAudio fast = Clip("fast", 2f);
        fast.audioSet.pitch = 12;
        AudioLogic logic = Logic(Clip("song1", 2f), Clip("song2", 2f), Clip("fx", 1f), fast);
        AudioLogic.CreatePlaylist("songs", "song");
        int fx = AudioLogic.Play("fx", 0f, false);
        int songs = AudioLogic.Play("songs", 0f, false);
        int doubled = AudioLogic.Play("fast", 0f, false);
        EngineLoop.Run(0.5f);
        string shown = Output(() => logic.ShowCurrentPlayInspector());
        Assert.Contains(fx + "  fx  0.50/1.00 [sec]", shown);
        Assert.Contains(doubled + "  fast  0.50/1.00 [sec]", shown);
        Assert.Contains(songs + " songs[0]-song1 0.50/2.00 [sec]", shown);
    }

    [Fact]
    public void EventTriggerPlaysOnItsEvents() {
        Logic(Clip("start", 1f), Clip("enable", 1f), Clip("hit", 1f), Clip("enter", 1f), Clip("exit", 1f), Clip("leave", 1f));
        GameObject go = new GameObject("trigger");
        // The object stays inactive while it is set up, so SetActive(true) raises the enable event
        // with the settings in place. The enable sound plays at once, and the start sound only
        // after the next frame.
        go.SetActive(false);
        go.transform.position = new Vector3(0f, 5f, 0f);
        go.AddComponent<Rigidbody>().mass = 0.5f;
        AudioEventTrigger trigger = go.AddComponent<AudioEventTrigger>();
        // Only colliders on layer 8 react, and after each play the trigger waits 0.5 s before it
        // plays again.
        trigger.reactionLayer = 1 << 8;
        trigger.waitBeforePlayAgain = 0.5f;
        trigger.onStart = true;
        trigger.startEvent = new AudioEvent { clipName = "start", emitSoundAt = AudioEmitterOption.None };
        trigger.onEnable = true;
        trigger.enableEvent = new AudioEvent { clipName = "enable", emitSoundAt = AudioEmitterOption.FollowThis };
        trigger.onCollisionEnter = true;
        trigger.collisionEnterEvent = new AudioEvent { clipName = "hit", emitSoundAt = AudioEmitterOption.HitPosition };
        trigger.onCollisionExit = true;
        trigger.collisionExitEvent = new AudioEvent { clipName = "exit", emitSoundAt = AudioEmitterOption.FollowCollider };
        trigger.onTriggerEnter = true;
        trigger.triggerEnterEvent = new AudioEvent { clipName = "enter", emitSoundAt = AudioEmitterOption.FollowCollider };
        trigger.onTriggerExit = true;
        trigger.triggerExitEvent = new AudioEvent { clipName = "leave", emitSoundAt = AudioEmitterOption.HitPosition };
        go.SetActive(true);
        Assert.NotEqual(0, AudioLogic.IsPlaying("enable"));
        EngineLoop.Frame();
        Assert.NotEqual(0, AudioLogic.IsPlaying("start"));
        // FollowThis puts the enable sound at this object's position.
        Assert.Equal(new Vector3(0f, 5f, 0f), Obj(AudioLogic.IsPlaying("enable")).transform.position);

        GameObject other = new GameObject("ball");
        other.layer = 8;
        other.transform.position = new Vector3(2f, 0f, 0f);
        Collision strong = new Collision {
            gameObject = other, rigidbody = other.AddComponent<Rigidbody>(), relativeVelocity = new Vector3(0f, -3f, 0f),
            contacts = new[] { new ContactPoint { point = new Vector3(1f, 0f, 0f), normal = new Vector3(0f, -1f, 0f) } }
        };
        // Still cooling down from the enable play.
        go.SendMessage("OnCollisionEnter", strong);
        Assert.Equal(0, AudioLogic.IsPlaying("hit"));
        EngineLoop.Run(0.6f);
        // Once the cooldown has passed, a weak hit at speed 0.5 stays silent, and so does a strong
        // hit from layer 3. The strong hit on layer 8 plays at the contact point (1, 0, 0).
        Collision weak = new Collision { gameObject = other, rigidbody = strong.rigidbody, relativeVelocity = new Vector3(0f, -0.5f, 0f), contacts = strong.contacts };
        go.SendMessage("OnCollisionEnter", weak);
        Assert.Equal(0, AudioLogic.IsPlaying("hit"));
        other.layer = 3;
        go.SendMessage("OnCollisionEnter", strong);
        Assert.Equal(0, AudioLogic.IsPlaying("hit"));
        other.layer = 8;
        go.SendMessage("OnCollisionEnter", strong);
        int hit = AudioLogic.IsPlaying("hit");
        Assert.Equal(new Vector3(1f, 0f, 0f), Obj(hit).transform.position);
        // A cap of one holds the next hit back while the first plays.
        trigger.collisionEnterEvent.maxCapped = 1;
        EngineLoop.Run(0.6f);
        // 0.6 s later the first 1 s hit still plays, so the cap of one keeps exactly one hit
        // object.
        go.SendMessage("OnCollisionEnter", strong);
        Assert.Single(Object.FindObjectsOfType<AudioObj>(), o => o.clip != null && o.clip.clipName == "hit");

        // A static wall has no Rigidbody: this object's own mass counts, 3 x 0.5 passes the limit.
        EngineLoop.Run(1.1f);
        go.SendMessage("OnCollisionEnter", new Collision { gameObject = other, relativeVelocity = strong.relativeVelocity, contacts = strong.contacts });
        Assert.NotEqual(0, AudioLogic.IsPlaying("hit"));

        // On exit the hit power uses this object's own mass: 3 x 0.5 passes the limit of 1. An exit
        // with no contact point counts the whole speed.
        EngineLoop.Run(0.6f);
        // FollowCollider places the exit sound at the other object's position, (2, 0, 0).
        go.SendMessage("OnCollisionExit", strong);
        EngineLoop.Frame();
        Assert.Equal(new Vector3(2f, 0f, 0f), Obj(AudioLogic.IsPlaying("exit")).transform.position);
        EngineLoop.Run(1.1f);
        go.SendMessage("OnCollisionExit", new Collision { gameObject = other, relativeVelocity = strong.relativeVelocity, contacts = new ContactPoint[0] });
        Assert.NotEqual(0, AudioLogic.IsPlaying("exit"));
        EngineLoop.Run(0.6f);
        Collider collider = other.AddComponent<Collider>();
        // Trigger enter follows the collider's object to (2, 0, 0). Trigger exit with HitPosition
        // is expected at this object's own position, (0, 5, 0).
        go.SendMessage("OnTriggerEnter", collider);
        EngineLoop.Frame();
        Assert.Equal(new Vector3(2f, 0f, 0f), Obj(AudioLogic.IsPlaying("enter")).transform.position);
        EngineLoop.Run(0.6f);
        go.SendMessage("OnTriggerExit", collider);
        Assert.Equal(new Vector3(0f, 5f, 0f), Obj(AudioLogic.IsPlaying("leave")).transform.position);

        // Disabled and enabled again with no enable sound: the next hit plays.
        trigger.onEnable = false;
        go.SetActive(false);
        go.SetActive(true);
        EngineLoop.Run(1.1f);
        go.SendMessage("OnTriggerEnter", collider);
        Assert.NotEqual(0, AudioLogic.IsPlaying("enter"));
    }

    [Fact]
    public void LibraryNamesIntegrityPlaylistsPitchAndWrapper() {
        ClipsLibrary library = ScriptableObject.CreateInstance<ClipsLibrary>();
        library.clipsList.Add(Clip("a", 1f));
        library.clipsList.Add(Clip("b", 1f));
        // Gone and lost are not among the library's clips. CheckPlaylistIntegrity later removes
        // them, leaving a and b.
        AudioPlaylist list = new AudioPlaylist("list", new List<ClipAudio> { library.clipsList[0], Clip("gone", 1f), Clip("lost", 1f), library.clipsList[1] });
        library.playlistList.Add(list);
        library.playlistList.Add(new AudioPlaylist("empty"));
        library.Initialize();
        // GetClip on a playlist name gives one of its tracks, and null for a playlist that has
        // none.
        Assert.Null(library.GetClip("empty"));
        Assert.Equal("a", library.GetClip("a").clipName);
        Assert.Contains(library.GetClip("list"), list.playlist);
        Assert.Null(library.GetClip("zzz"));

        // A taken name gets a number appended, and the expected numbers rise with each renamed
        // call: a1, list2, 3 for null, b4, list5. A free name comes back as it is. A playlist name
        // held by one playlist stays, but a second playlist named list makes it taken.
        Assert.Equal("a1", library.CheckUniqueClipName("a"));
        Assert.Equal("list2", library.CheckUniqueClipName("list"));
        Assert.Equal("c", library.CheckUniqueClipName("c"));
        Assert.Equal("3", library.CheckUniqueClipName(null));
        Assert.Equal("list", library.CheckUniquePlaylistName("list"));
        Assert.Equal("b4", library.CheckUniquePlaylistName("b"));
        library.playlistList.Add(new AudioPlaylist("list"));
        Assert.Equal("list5", library.CheckUniquePlaylistName("list"));

        library.CheckPlaylistIntegrity();
        Assert.Equal("[AudioPlaylist list : \n a b ]", list.ToString());
        // Move(0, 1) swaps the first two tracks. An index past the end leaves the order as it was.
        list.Move(0, 1);
        Assert.Equal("[AudioPlaylist list : \n b a ]", list.ToString());
        list.Move(0, 5);
        Assert.Equal("[AudioPlaylist list : \n b a ]", list.ToString());
        Assert.StartsWith("Playlist", new AudioPlaylist(null).playlistName);

        // Pitch is given in semitones and converts as 2 raised to n/12, so 12 gives 2 and -12
        // gives 0.5. The inverse maps 0.5 back to -12.
        Assert.Equal(2f, AudioSet.PitchConversion(12), 4);
        Assert.Equal(0.5f, AudioSet.PitchConversion(-12), 4);
        Assert.Equal(-12f, AudioSet.InversePitchConversion(0.5f), 4);

        AudioClip sound = AudioClip.Create("sound", 1000, 1, 1000, false);
        // The wrapper builds its ClipAudio once and returns the same instance on later calls.
        AudioWrapper wrapper = new AudioWrapper(sound, true);
        ClipAudio clipAudio = wrapper.getClipAudio();
        Assert.Same(sound, clipAudio.audioClip);
        Assert.NotNull(clipAudio.audioSet);
        Assert.Same(clipAudio, wrapper.getClipAudio());
    }

    [Fact]
    public void ProfileListsTheMemoryFigures() {
        // Profile gives one name:value line per figure, in this order, each a non-negative whole
        // number.
        string[] lines = Utility.Profile().Split('\n');
        Assert.Equal(new[] { "MonoHeapSize", "MonoUsedSize", "TotalAllocatedMemory", "TotalReservedMemory", "TotalUnusedReservedMemory" },
            System.Array.ConvertAll(lines, l => l.Split(':')[0]));
        Assert.All(lines, l => Assert.True(long.Parse(l.Split(':')[1]) >= 0));
    }
}
