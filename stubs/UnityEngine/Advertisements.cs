// Stand-in for the Unity Ads service (UnityEngine.Advertisements): prints what it is asked to do and
// reports every ad as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static bool isSupported = true;

        public static void Initialize(string appId)
        {
            Console.WriteLine("Ads initialized: " + appId);
            initialized = true;
        }

        public static bool IsReady() => initialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Ad shown: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
