// Stand-in for the Unity engine: Time (a simulated clock), Application, Debug (to standard output),
// Resources (assets that the host part registers), ScriptableObject, AsyncOperation, Profiler and the
// inspector attributes. Not Unity's code; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public static class Time {
        private static double clock;
        private static double realClock;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)clock; } }
        public static float realtimeSinceStartup { get { return (float)realClock; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float step) {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            clock += deltaTime;
            realClock += step;
        }

        internal static void Reset() {
            clock = 0;
            realClock = 0;
            frameCount = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }

    public static class Application {
        /// <summary>True while the loop runs: the host part is Unity's player.</summary>
        public static bool isPlaying { get; set; } = true;
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>The device's network, set by the host part.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) {
            // The URL is only printed. Unity opens it with the system's handler.
            Console.WriteLine("OpenURL: " + url);
        }

        internal static void Reset() {
            isPlaying = true;
            platform = RuntimePlatform.LinuxPlayer;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogAssertion(object message) { Console.WriteLine("Assertion: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public class UnityException : Exception {
        public UnityException(string message) : base(message) { }
    }

    public static class Resources {
        private static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host part: makes an asset loadable under a Resources path.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static Object Load(string path) {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset : null;
        }
        /// <summary>
        /// This does nothing here. Unity frees the asset's loaded data.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// The operation is finished before it is returned. Unity's operation completes later, over
        /// frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        internal static void Reset() { assets.Clear(); }
    }

    public class ScriptableObject : Object {
        /// <summary>As in Unity, OnEnable runs when the instance is made, by new or CreateInstance.</summary>
        protected ScriptableObject() {
            MethodInfo onEnable = EngineLoop.FindMethod(GetType(), "OnEnable");
            if (onEnable != null) {
                EngineLoop.Invoke(this, onEnable, null);
            }
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public class AsyncOperation : YieldInstruction {
        public bool isDone { get; internal set; }
    }

    /// <summary>Memory figures, taken from the .NET runtime.</summary>
    public static class Profiler {
        public static long GetMonoHeapSize() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
        public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }
        public static long GetTotalAllocatedMemory() { return GC.GetTotalAllocatedBytes(); }
        public static long GetTotalReservedMemory() { return Environment.WorkingSet; }
        public static long GetTotalUnusedReservedMemory() { return Math.Max(0, Environment.WorkingSet - GC.GetTotalMemory(false)); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute {
        /// <summary>
        /// The bounds are dropped here. Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute {
        /// <summary>
        /// The text is dropped here. Unity's TooltipAttribute keeps it in its tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute {
        public AddComponentMenu(string menuName) { }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
