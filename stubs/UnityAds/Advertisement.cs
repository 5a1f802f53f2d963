// Stand-in for Unity Ads (a plain stand-in for the ad service): a rewarded video "plays" for a
// few seconds of real time, then reports that it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public const float VideoSeconds = 3f;
        private static bool initialized;

        public static bool isSupported => true;
        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode = false) => initialized = true;
        public static bool isReady(string zoneId = null) => initialized;

        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            Debug.Log("advert playing: " + zoneId);
            Engine.After(VideoSeconds, () => options?.resultCallback?.Invoke(ShowResult.Finished));
        }

        internal static void Reset() => initialized = false;
    }
}
