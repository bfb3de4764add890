using UnityEngine;
using Xunit;

// The stand-in engine is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world.</summary>
public abstract class EngineTest {
    protected EngineTest() {
        EngineLoop.Reset();
    }

    protected static ClipAudio Clip(string name, float seconds) {
        ClipAudio clip = ScriptableObject.CreateInstance<ClipAudio>();
        clip.clipName = name;
        clip.audioClip = AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
        return clip;
    }

    /// <summary>AudioLogic woken with a library of the given clips, as a scene would hold it.</summary>
    protected static AudioLogic Logic(params ClipAudio[] clips) {
        ClipsLibrary library = ScriptableObject.CreateInstance<ClipsLibrary>();
        library.clipsList.AddRange(clips);
        GameObject go = new GameObject("AudioLogic");
        go.SetActive(false);
        AudioLogic logic = go.AddComponent<AudioLogic>();
        logic.clipsLibrary = library;
        go.SetActive(true);
        return logic;
    }
}
