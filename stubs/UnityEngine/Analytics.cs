// Stand-in for UnityEngine.Analytics.Analytics and UnityEngine.RemoteSettings (Unity services): events are logged and kept; remote values are the defaults passed in (no server).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        // Stand-in only: the events sent since the last EngineHost.Reset, in order.
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> SentEvents = new List<KeyValuePair<string, IDictionary<string, object>>>();

        static Analytics() => EngineHost.Resetting += SentEvents.Clear;

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            SentEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            Debug.Log($"Analytics.CustomEvent: {customEventName} {{{string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value))}}}");
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public static float GetFloat(string key, float defaultValue = 0f) => defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => defaultValue;
        public static bool GetBool(string key, bool defaultValue = false) => defaultValue;
        public static string GetString(string key, string defaultValue = "") => defaultValue;
    }
}
