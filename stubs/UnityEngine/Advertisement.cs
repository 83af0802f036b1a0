// Stand-in for the Unity engine's ad service (UnityEngine.Advertisements), plain: an ad is always ready
// and showing one records it for the host.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static bool IsReady(string placementId = null) { return true; }

        public static void Show(string placementId = null) { EngineHost.AdsShown.Add("unity:" + placementId); }
    }
}
