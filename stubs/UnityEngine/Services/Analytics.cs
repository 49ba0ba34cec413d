// Stand-in for UnityEngine.Analytics (the engine's analytics service): nothing is sent; each custom event is
// logged and kept in Analytics.customEvents for tests to read.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> customEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> data = new Dictionary<string, object>(eventData);
            customEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
            List<string> values = new List<string>();
            foreach (KeyValuePair<string, object> pair in data)
                values.Add(pair.Key + "=" + pair.Value);
            Debug.Log("Analytics.CustomEvent " + customEventName + " {" + string.Join(", ", values) + "}");
            return AnalyticsResult.Ok;
        }

        internal static void ResetState()
        {
            customEvents.Clear();
        }
    }
}
