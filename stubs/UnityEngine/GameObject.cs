// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, Transform and
// RectTransform, with Unity's order of Awake, OnEnable, OnDisable and SendMessage. Not Unity's code;
// only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal Scene rootScene;
        private Transform transformValue;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) {
            this.name = name;
            rootScene = EngineLoop.SceneForNewObjects();
            EngineLoop.allObjects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return transformValue; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        /// <summary>The scene of the hierarchy's root; null for a prefab built by EngineLoop.BuildPrefab.</summary>
        public Scene scene { get { return transform.root.gameObject.rootScene; } }

        internal void Attach(Component component) {
            component.gameObjectValue = this;
            if (component is Transform) {
                Transform old = transformValue;
                transformValue = (Transform)component;
                if (old != null) {
                    transformValue.TakeOver(old);
                    components[components.IndexOf(old)] = component;
                    old.destroyed = true;
                    return;
                }
            }
            components.Add(component);
        }

        public void SetActive(bool value) {
            if (value == activeSelfValue) {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (!was && activeInHierarchy) {
                EngineLoop.Wake(this);
            }
            else if (was && !activeInHierarchy) {
                EngineLoop.Sleep(this);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(require.m_Type0) == null) {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            EngineLoop.WakeComponent(component);
            return component;
        }

        public Component GetComponent(Type type) {
            foreach (Component c in components) {
                if (type.IsInstanceOfType(c)) {
                    return c;
                }
            }
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() {
            List<T> found = new List<T>();
            foreach (Component c in components) {
                if (c is T) {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found) {
            if (!includeInactive && !go.activeInHierarchy) {
                return;
            }
            foreach (Component c in go.components) {
                if (c is T) {
                    found.Add((T)(object)c);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++) {
                Collect(go.transform.GetChild(i).gameObject, includeInactive, found);
            }
        }

        /// <summary>
        /// Any tag string is accepted here and gives null when no live object carries it; Unity
        /// instead throws a UnityException when the tag is not defined in its tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) {
            foreach (GameObject go in EngineLoop.LiveObjects()) {
                if (go.tag == tag) {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Calls the method, of any access, on every MonoBehaviour of this active object.</summary>
        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value) {
            if (!activeInHierarchy) {
                return;
            }
            bool received = false;
            foreach (Component c in components.ToArray()) {
                MethodInfo method = c is MonoBehaviour ? EngineLoop.FindMethod(c.GetType(), methodName) : null;
                if (method != null) {
                    received = true;
                    EngineLoop.Invoke(c, method, method.GetParameters().Length == 1 ? new object[] { value } : null);
                }
            }
            if (!received) {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object {
        internal GameObject gameObjectValue;
        internal bool awoken;
        internal bool enabledCalled;

        public GameObject gameObject { get { return gameObjectValue; } }
        public Transform transform { get { return gameObjectValue.transform; } }
        /// <summary>
        /// Only a setter exists here, so the tag cannot be read through a component; Unity's
        /// Component.tag can also be read.
        /// </summary>
        public string tag { set { gameObjectValue.tag = value; } }
        public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component {
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value) {
            MethodInfo method = EngineLoop.FindMethod(GetType(), methodName);
            if (method == null) {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            return StartCoroutine((IEnumerator)method.Invoke(this, args));
        }
        public void StopAllCoroutines() {
            foreach (Coroutine c in EngineLoop.coroutines.ToArray()) {
                if (c.owner == this) {
                    c.Stop();
                }
            }
        }
    }

    public class Transform : Component {
        private Transform parentValue;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        internal void TakeOver(Transform old) {
            parentValue = old.parentValue;
            children = old.children;
            localPosition = old.localPosition;
            localScale = old.localScale;
            foreach (Transform child in children) {
                child.parentValue = this;
            }
            if (parentValue != null) {
                parentValue.children[parentValue.children.IndexOf(old)] = this;
            }
        }

        public Vector3 position {
            // World position is the parent's position plus localPosition, ignoring the parent's
            // rotation and scale; Unity applies the parent's full transform. For example, a parent
            // at (1, 0, 0) with scale 2 and a child at localPosition (1, 0, 0) gives (2, 0, 0)
            // here, where Unity gives (3, 0, 0).
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }
        public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays) {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (parentValue != null) {
                parentValue.children.Remove(this);
            }
            else if (newParent != null) {
                gameObject.rootScene = null;
            }
            parentValue = newParent;
            if (newParent != null) {
                newParent.children.Add(this);
            }
            else {
                gameObject.rootScene = EngineLoop.SceneForNewObjects();
            }
            if (worldPositionStays) {
                position = world;
            }
            if (!was && gameObject.activeInHierarchy) {
                EngineLoop.Wake(gameObject);
            }
            else if (was && !gameObject.activeInHierarchy) {
                EngineLoop.Sleep(gameObject);
            }
        }
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        /// <summary>
        /// The rect is always centred and sized by sizeDelta alone, so the default (100, 100) gives
        /// (-50, -50, 100, 100). Unity also takes the pivot and the spread of the anchors into
        /// account, so the two agree only for a centred pivot with anchors that meet at one point.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }
}
