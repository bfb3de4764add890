// Stand-in for the Unity engine: the frame loop that the host part runs (one frame, or N seconds of
// frames, at a fixed step), with the order Unity keeps within a frame: audio, Start, Update,
// coroutines, end-of-frame destroys, scene loads. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class EngineLoop {
        /// <summary>Seconds of unscaled time that one frame lasts.</summary>
        public const float frameStep = 1f / 60f;

        internal static List<GameObject> allObjects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static Scene dontDestroyScene = new Scene("DontDestroyOnLoad");
        /// <summary>While above 0, Awake and OnEnable wait, as they do while Unity deserializes a scene.</summary>
        internal static int deferring;
        private static Scene buildingScene;
        private static bool buildingPrefab;
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Runs one frame.</summary>
        public static void Frame() {
            Time.Advance(frameStep);
            foreach (GameObject go in LiveObjects()) {
                foreach (AudioSource source in go.GetComponents<AudioSource>()) {
                    source.Advance(Time.unscaledDeltaTime);
                }
            }
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects()) {
                behaviours.AddRange(go.GetComponents<MonoBehaviour>());
            }
            foreach (MonoBehaviour b in behaviours) {
                if (!b.destroyed && b.enabledCalled && !b.started) {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Only Start and Update are called in a frame; Unity also runs FixedUpdate, LateUpdate
            // and OnGUI, which never run here.
            foreach (MonoBehaviour b in behaviours) {
                if (!b.destroyed && b.enabledCalled && b.started) {
                    Call(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray()) {
                c.Tick();
            }
            foreach (Object o in pendingDestroy.ToArray()) {
                DestroyNow(o);
            }
            pendingDestroy.Clear();
            SceneManager.LoadPending();
        }

        /// <summary>Runs as many frames as fill the given seconds of unscaled time.</summary>
        public static void Run(float seconds) {
            int frames = (int)Math.Round(seconds / frameStep);
            for (int i = 0; i < frames; i++) {
                Frame();
            }
        }

        /// <summary>Forgets every object, scene, asset and clock value, without calling any script.</summary>
        public static void Reset() {
            foreach (GameObject go in allObjects) {
                go.destroyed = true;
                foreach (Component c in go.components) {
                    c.destroyed = true;
                }
            }
            allObjects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            deferring = 0;
            buildingScene = null;
            buildingPrefab = false;
            Time.Reset();
            Resources.Reset();
            SceneManager.Reset();
            Advertisement.Reset();
            Application.Reset();
        }

        /// <summary>
        /// Builds a prefab: objects made by the builder belong to no scene and never wake, until a
        /// copy of them is made with Instantiate.
        /// </summary>
        public static GameObject BuildPrefab(Func<GameObject> build) {
            buildingPrefab = true;
            deferring++;
            try {
                return build();
            }
            finally {
                deferring--;
                buildingPrefab = false;
            }
        }

        internal static void BuildScene(Scene scene, Action build) {
            buildingScene = scene;
            deferring++;
            try {
                build();
            }
            finally {
                deferring--;
                buildingScene = null;
            }
            foreach (GameObject go in allObjects.ToArray()) {
                if (go.rootScene == scene && go.transform.parent == null) {
                    Wake(go);
                }
            }
        }

        internal static Scene SceneForNewObjects() {
            if (buildingPrefab) {
                return null;
            }
            return buildingScene ?? SceneManager.GetActiveScene();
        }

        internal static GameObject[] LiveObjects() {
            List<GameObject> live = new List<GameObject>();
            foreach (GameObject go in allObjects) {
                if (!go.destroyed && go.scene != null && go.activeInHierarchy) {
                    live.Add(go);
                }
            }
            return live.ToArray();
        }

        private static bool Live(GameObject go) {
            return deferring == 0 && !go.destroyed && go.scene != null && go.activeInHierarchy;
        }

        internal static void Wake(GameObject go) {
            if (!Live(go)) {
                return;
            }
            foreach (Component c in go.components.ToArray()) {
                WakeComponent(c);
            }
            for (int i = 0; i < go.transform.childCount; i++) {
                Wake(go.transform.GetChild(i).gameObject);
            }
        }

        internal static void WakeComponent(Component c) {
            if (c.destroyed || !Live(c.gameObject)) {
                return;
            }
            if (!c.awoken) {
                c.awoken = true;
                Call(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) {
                    return;
                }
            }
            if (c is Behaviour && !c.enabledCalled) {
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void DisableComponent(Component c) {
            if (c.enabledCalled) {
                c.enabledCalled = false;
                Call(c, "OnDisable");
            }
        }

        internal static void Sleep(GameObject go) {
            foreach (Component c in go.components.ToArray()) {
                DisableComponent(c);
                if (c is MonoBehaviour) {
                    ((MonoBehaviour)c).StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) {
                Sleep(child.gameObject);
            }
        }

        internal static void DestroyNow(Object obj) {
            if (obj == null) {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null) {
                Sleep(go);
                if (go.transform.parent != null) {
                    go.transform.parent.children.Remove(go.transform);
                }
                DestroyTree(go);
            }
            else if (component != null) {
                if (component is Transform) {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                DisableComponent(component);
                if (component is MonoBehaviour) {
                    ((MonoBehaviour)component).StopAllCoroutines();
                }
                if (component.awoken) {
                    Call(component, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else {
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go) {
            foreach (Transform child in go.transform.children.ToArray()) {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components) {
                if (c.awoken) {
                    Call(c, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            allObjects.Remove(go);
        }

        /// <summary>The method of that name, of any access, nearest to the object's own class.</summary>
        internal static MethodInfo FindMethod(Type type, string name) {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name == name && m.GetParameters().Length <= 1) {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        private static void Call(Component c, string name) {
            MethodInfo method = c is MonoBehaviour ? FindMethod(c.GetType(), name) : null;
            if (method != null && method.GetParameters().Length == 0) {
                Invoke(c, method, null);
            }
        }

        /// <summary>As in Unity, an exception thrown by a script is logged and the frame goes on.</summary>
        internal static void Invoke(object target, MethodInfo method, object[] args) {
            try {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class YieldInstruction {
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine; yielding it makes the caller wait until it ends.</summary>
    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        private IEnumerator routine;
        private bool done;
        private Coroutine waitingOn;
        private List<Coroutine> waiters = new List<Coroutine>();
        private double resumeAt = -1;
        private int yieldedFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Tick() {
            if (done || waitingOn != null) {
                return;
            }
            if (resumeAt >= 0 ? Time.time >= resumeAt : Time.frameCount > yieldedFrame) {
                Step();
            }
        }

        internal void Step() {
            resumeAt = -1;
            while (true) {
                if (owner.destroyed || !owner.gameObject.activeInHierarchy) {
                    Stop();
                    return;
                }
                bool more;
                try {
                    more = routine.MoveNext();
                }
                catch (Exception e) {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more) {
                    done = true;
                    EngineLoop.coroutines.Remove(this);
                    foreach (Coroutine waiter in waiters) {
                        waiter.waitingOn = null;
                        waiter.Step();
                    }
                    return;
                }
                object current = routine.Current;
                if (current is IEnumerator) {
                    current = owner.StartCoroutine((IEnumerator)current);
                }
                if (current is Coroutine) {
                    Coroutine inner = (Coroutine)current;
                    if (inner.done) {
                        continue;
                    }
                    waitingOn = inner;
                    inner.waiters.Add(this);
                    return;
                }
                if (current is WaitForSeconds) {
                    resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                    return;
                }
                yieldedFrame = Time.frameCount;
                return;
            }
        }

        internal void Stop() {
            done = true;
            EngineLoop.coroutines.Remove(this);
        }
    }
}
