// Stand-in for UnityEngine.Advertisements (legacy Unity Ads API): initializes a frame later; then every placement is ready and a shown ad reports Finished a frame later.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static Advertisement() => EngineHost.Resetting += () => isInitialized = false;

        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log($"Advertisement.Initialize({gameId}, testMode: {testMode})");
            StandInQueue.Later(() => isInitialized = true);
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log($"Advertisement.Show({placementId})");
            ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            StandInQueue.Later(() => showOptions?.resultCallback?.Invoke(result));
        }
    }
}
