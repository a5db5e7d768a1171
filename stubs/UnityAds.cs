// Stand-in for the Unity Ads service, which can't be had: a load is ready when the service has an ad to
// serve (AdAvailable), else it fails; a loaded ad starts, then finishes with ShowResultToGive. Showing
// an ad that isn't loaded fails.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        private static readonly List<IUnityAdsListener> s_listeners = new List<IUnityAdsListener>();
        private static readonly HashSet<string> s_loaded = new HashSet<string>();

        public static bool AdAvailable { get; set; } = true;

        public static ShowResult ShowResultToGive { get; set; } = ShowResult.Finished;

        public static void AddListener(IUnityAdsListener listener)
        {
            s_listeners.Add(listener);
        }

        /// <summary>
        /// Only logs: testMode is ignored and no listener is told anything, whereas the real
        /// Initialize starts the service in the background.
        /// </summary>
        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("Unity Ads initialized for game " + gameId);
        }

        public static void Load(string placementId)
        {
            if (AdAvailable)
            {
                s_loaded.Add(placementId);
                s_listeners.ForEach(l => l.OnUnityAdsReady(placementId));
            }
            else
            {
                s_listeners.ForEach(l => l.OnUnityAdsDidError("No fill for placement " + placementId));
            }
        }

        public static void Show(string placementId)
        {
            if (!s_loaded.Remove(placementId))
            {
                s_listeners.ForEach(l => l.OnUnityAdsDidError("Placement " + placementId + " is not ready"));
                s_listeners.ForEach(l => l.OnUnityAdsDidFinish(placementId, ShowResult.Failed));
                return;
            }
            s_listeners.ForEach(l => l.OnUnityAdsDidStart(placementId));
            s_listeners.ForEach(l => l.OnUnityAdsDidFinish(placementId, ShowResultToGive));
        }

        internal static void Reset()
        {
            s_listeners.Clear();
            s_loaded.Clear();
            AdAvailable = true;
            ShowResultToGive = ShowResult.Finished;
        }
    }
}
