// Stand-in for the Unity engine: UnityEngine.Object with Unity's rules for null (a destroyed object
// equals null), Instantiate (copies a GameObject hierarchy), Destroy, DontDestroyOnLoad and the
// Find calls. Not Unity's code; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public HideFlags hideFlags { get; set; }

        public static bool operator ==(Object a, Object b) {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Equals compares references only, so a destroyed object is never equal to null through
        /// Equals. Unity's Equals follows the same null rule as ==.
        /// </summary>
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// This gives the bare name. Unity's ToString appends the type in brackets, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) {
            if (original is GameObject) {
                return Cloner.CloneGameObject((GameObject)original);
            }
            if (original is Component) {
                return Cloner.CloneGameObject(((Component)original).gameObject).GetComponent(original.GetType());
            }
            // Any other Object, such as a ScriptableObject, throws ArgumentException here. Unity
            // copies such objects as well.
            throw new ArgumentException("Instantiate: the stand-in copies GameObjects and components only");
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) {
            if (obj != null) {
                EngineLoop.pendingDestroy.Add(obj);
            }
        }
        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

        /// <summary>Moves the root of the object's hierarchy to the scene that survives scene loads.</summary>
        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go != null) {
                go.transform.root.gameObject.rootScene = EngineLoop.dontDestroyScene;
            }
        }

        public static Object FindObjectOfType(Type type) {
            foreach (GameObject go in EngineLoop.LiveObjects()) {
                // Only components are searched, so asking for GameObject or for a non-component
                // Object type gives null here. Unity can return such objects.
                Component c = go.GetComponent(type);
                if (c != null) {
                    return c;
                }
            }
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType(typeof(T)) as T; }
        public static T[] FindObjectsOfType<T>() where T : Object {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineLoop.LiveObjects()) {
                foreach (Component c in go.components) {
                    if (c is T) {
                        found.Add(c as T);
                    }
                }
            }
            return found.ToArray();
        }
    }

    /// <summary>
    /// Copies a hierarchy the way Unity serializes it: public and [SerializeField] fields; references
    /// into the copied hierarchy point at the copies; arrays, lists and [Serializable] classes are copied.
    /// </summary>
    internal static class Cloner {
        internal static GameObject CloneGameObject(GameObject original) {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            EngineLoop.deferring++;
            GameObject copy;
            try {
                copy = Shell(original, null, map, sources);
                foreach (Component source in sources) {
                    CopyFields(source.GetType(), source, map[source], map);
                }
            }
            finally {
                EngineLoop.deferring--;
            }
            copy.rootScene = EngineLoop.SceneForNewObjects();
            copy.name = original.name + "(Clone)";
            EngineLoop.Wake(copy);
            return copy;
        }

        private static GameObject Shell(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources) {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelf;
            if (source.transform is RectTransform) {
                copy.AddComponent<RectTransform>();
                ((RectTransform)copy.transform).anchoredPosition = ((RectTransform)source.transform).anchoredPosition;
                ((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null) {
                copy.transform.SetParent(parent, false);
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components) {
                if (component is Transform) {
                    continue;
                }
                Component c = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(c);
                map[component] = c;
                sources.Add(component);
            }
            for (int i = 0; i < source.transform.childCount; i++) {
                Shell(source.transform.GetChild(i).gameObject, copy.transform, map, sources);
            }
            return copy;
        }

        private static bool IsEngineBase(Type t) {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        internal static void CopyFields(Type type, object source, object target, Dictionary<object, object> map) {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType) {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    bool marked = field.IsDefined(typeof(SerializeField), true);
                    if (field.IsInitOnly || field.IsNotSerialized || !(field.IsPublic || marked)) {
                        continue;
                    }
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !marked) {
                        continue;
                    }
                    field.SetValue(target, CloneValue(field.GetValue(source), map));
                }
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map) {
            if (value == null || value is string || value.GetType().IsValueType) {
                return value;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped)) {
                return mapped;
            }
            if (value is Object) {
                return value;
            }
            if (value is Delegate) {
                Delegate result = null;
                foreach (Delegate d in ((Delegate)value).GetInvocationList()) {
                    object target;
                    Delegate one = d.Target != null && map.TryGetValue(d.Target, out target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
                    result = Delegate.Combine(result, one);
                }
                return result;
            }
            if (value is Array) {
                Array array = (Array)value;
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) {
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            if (type.IsSerializable && type.Namespace != "System" && !(type.Namespace ?? "").StartsWith("System.")) {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        field.SetValue(copy, field.IsNotSerialized ? field.GetValue(value) : CloneValue(field.GetValue(value), map));
                    }
                }
                return copy;
            }
            // A value of any other type, such as a public Dictionary or HashSet field, is handed
            // over by reference, so the original and the copy share one instance. Unity does not
            // serialize these types and leaves the copy's field as its initializer set it.
            return value;
        }
    }
}
