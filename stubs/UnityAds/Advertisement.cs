// Stand-in for Unity Ads (a plain stand-in for the ad service): the first video is ready a second
// of real time after Initialize, as the service must fetch it; a rewarded video "plays" for a few
// seconds of real time, then reports that it was watched to the end.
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
        public const float LoadSeconds = 1f;
        private static bool initialized;
        private static float readyAt;

        public static bool isSupported => true;
        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode = false)
        {
            if (initialized) return;
            initialized = true;
            readyAt = Time.realtimeSinceStartup + LoadSeconds;
        }

        public static bool isReady(string zoneId = null) => initialized && Time.realtimeSinceStartup >= readyAt;

        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            Debug.Log("advert playing: " + zoneId);
            Engine.After(VideoSeconds, () => options?.resultCallback?.Invoke(ShowResult.Finished));
        }

        internal static void Reset() => initialized = false;
    }
}
