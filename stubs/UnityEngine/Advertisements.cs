// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network is reached. Show "plays" an
// ad by printing a line and reports a finished ad through the result callback.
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
        static bool _initialized;

        public static bool isSupported { get { return true; } }
        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode) { _initialized = true; }
        public static bool isReady() { return _initialized; }

        public static void Show(string zoneId, ShowOptions options)
        {
            Console.WriteLine("[ads] an ad plays to its end");
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
