// Stand-in for the Unity engine's scene manager: a scene is a named builder that the host part
// registers; loading (Single mode) destroys the roots not kept by DontDestroyOnLoad, then builds the
// scene and wakes its objects. Not Unity's code; only the members this project calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
    public sealed class Scene {
        public string name { get; private set; }
        internal Scene(string name) { this.name = name; }
    }

    public static class SceneManager {
        private static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static Scene active = new Scene("Untitled");
        private static List<Scene> loaded = new List<Scene> { active };
        private static List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();

        /// <summary>Host part: the builder makes the scene's objects and sets their fields.</summary>
        public static void RegisterScene(string sceneName, Action build) { builders[sceneName] = build; }

        /// <summary>Host part: loads the scene at once.</summary>
        public static void LoadScene(string sceneName) { Load(sceneName); }

        /// <summary>The scene is loaded at the end of the frame, then isDone is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) {
            AsyncOperation op = new AsyncOperation();
            pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        public static Scene GetSceneByName(string name) { return loaded.Find(s => s.name == name); }
        public static Scene GetActiveScene() { return active; }
        public static bool SetActiveScene(Scene scene) {
            if (scene == null || !loaded.Contains(scene)) {
                return false;
            }
            active = scene;
            return true;
        }

        internal static void LoadPending() {
            foreach (KeyValuePair<string, AsyncOperation> load in pending.ToArray()) {
                pending.Remove(load);
                Load(load.Key);
                load.Value.isDone = true;
            }
        }

        private static void Load(string sceneName) {
            Action build;
            if (!builders.TryGetValue(sceneName, out build)) {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (GameObject go in EngineLoop.allObjects.ToArray()) {
                if (go.transform.parent == null && go.rootScene != null && go.rootScene != EngineLoop.dontDestroyScene) {
                    Object.DestroyImmediate(go);
                }
            }
            loaded.Clear();
            Scene scene = new Scene(sceneName);
            loaded.Add(scene);
            active = scene;
            EngineLoop.BuildScene(scene, build);
        }

        internal static void Reset() {
            builders.Clear();
            pending.Clear();
            loaded.Clear();
            active = new Scene("Untitled");
            loaded.Add(active);
        }
    }
}
