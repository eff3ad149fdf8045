// Stand-in for Unity Analytics (UnityEngine.Analytics).
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    /// <summary>The outcome of sending an event.</summary>
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        TooManyItems,
        SizeLimitReached,
        TooManyRequests,
        InvalidData,
        UnsupportedPlatform
    }

    /// <summary>
    /// Sends the app's events: each is logged and kept in SentEvents.
    /// </summary>
    public static class Analytics
    {
        /// <summary>Test-readable: every event sent, by name with its data, in order.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> SentEvents =
            new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, new Dictionary<string, object>());
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName))
            {
                return AnalyticsResult.InvalidData;
            }
            Dictionary<string, object> data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            SentEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, data));
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> pair in data)
            {
                parts.Add(pair.Key + "=" + pair.Value);
            }
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", parts) + "}");
            // Every named event gives Ok in this stub and is only recorded in SentEvents and
            // logged, unlike Unity, which sends it to its Analytics service and can return the
            // other results.
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            return CustomEvent("Transaction", new Dictionary<string, object>
            {
                { "productId", productId },
                { "amount", amount },
                { "currency", currency }
            });
        }
    }
}
