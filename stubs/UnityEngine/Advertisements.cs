// Stand-in for the Unity Ads service (UnityEngine.Advertisements): an ad service is not rebuilt.
// Initialize marks it ready; Show calls the result callback at once with showResult (Finished unless
// the host part or a test sets it). Not Unity's code; only the members this project calls.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement {
        public static string gameId { get; set; } = "0";
        /// <summary>Settable so that a test can make the service not ready.</summary>
        public static bool isInitialized { get; set; }
        /// <summary>The result that the next Show reports.</summary>
        public static ShowResult showResult = ShowResult.Finished;

        public static void Initialize(string appId) {
            Console.WriteLine("Advertisement stand-in: initialized");
            isInitialized = true;
        }
        public static bool IsReady() { return isInitialized; }
        public static void Show(string placementId, ShowOptions showOptions) {
            Console.WriteLine("Advertisement stand-in: showing " + placementId + " -> " + showResult);
            if (showOptions != null && showOptions.resultCallback != null) {
                showOptions.resultCallback(showResult);
            }
        }

        internal static void Reset() {
            gameId = "0";
            isInitialized = false;
            showResult = ShowResult.Finished;
        }
    }
}
