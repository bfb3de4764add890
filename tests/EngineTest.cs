using System.IO;
using DraraTra;
using DraraTraExample;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world.</summary>
public abstract class EngineTest {
    protected EngineTest() {
        EngineLoop.Reset();
    }

    /// <summary>The example game started as its program starts it, with this save file content.</summary>
    protected static string StartExample(string saved = null) {
        string saveFile = Path.GetTempFileName();
        File.WriteAllText(saveFile, saved ?? "");
        ExampleScenes.saveFile = saveFile;
        ExampleScenes.Register();
        SceneManager.LoadScene("Splash");
        return saveFile;
    }

    protected const string User = "userId\tlocal-player\n";

    /// <summary>The example started and run until its menu shows.</summary>
    protected static string StartToMenu(string saved = User) {
        string saveFile = StartExample(saved);
        EngineLoop.Run(5f);
        return saveFile;
    }

    /// <summary>Presses Play and lets the game run.</summary>
    protected static void Play(float seconds) {
        Program.Click("Play");
        EngineLoop.Run(seconds);
    }

    protected static UIController UI { get { return Object.FindObjectOfType<UIController>(); } }
    protected static OnlineServicesStandIn Services { get { return Object.FindObjectOfType<OnlineServicesStandIn>(); } }
    protected static RRData Data { get { return Object.FindObjectOfType<SaveController>().rrSaveHandler.rrData; } }

    /// <summary>The active GameObject of that name.</summary>
    protected static GameObject Live(string name) {
        foreach (Transform t in Object.FindObjectsOfType<Transform>()) {
            if (t.gameObject.name == name) {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>What the action prints.</summary>
    protected static string Output(System.Action action) {
        TextWriter console = System.Console.Out;
        StringWriter writer = new StringWriter();
        System.Console.SetOut(writer);
        try {
            action();
        }
        finally {
            System.Console.SetOut(console);
        }
        return writer.ToString();
    }

    /// <summary>The text of the active Text of that name.</summary>
    protected static string Shown(string name) {
        foreach (Text text in Object.FindObjectsOfType<Text>()) {
            if (text.gameObject.name == name) {
                return text.text;
            }
        }
        return null;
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
