// Stand-in for Unity Ads (UnityEngine.Advertisements): ads are ready once initialised and every ad ends at once with Advertisement.NextResult (Finished unless a test sets it).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool _initialized;

        /// <summary>
        /// Test-only: the result that every ad shown from now on gives (Finished by default);
        /// it stays until changed or Reset.
        /// </summary>
        public static ShowResult NextResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            _initialized = true;
            Debug.Log("Ads: initialised " + gameId + (testMode ? " in test mode" : ""));
        }

        public static bool IsReady(string placementId)
        {
            return _initialized;
        }

        /// <summary>
        /// Calls the result callback at once: NextResult once initialised, Failed before.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = _initialized ? NextResult : ShowResult.Failed;
            Debug.Log("Ads: " + placementId + " shown: " + result);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }

        /// <summary>
        /// For the host and tests: not initialised, and NextResult back to Finished.
        /// </summary>
        public static void Reset()
        {
            _initialized = false;
            NextResult = ShowResult.Finished;
        }
    }
}
