// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): each event is recorded as a log line, nothing is sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source = 1,
        Sink = 2
    }

    public static class GameAnalytics
    {
        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Debug.Log("GameAnalytics resource event: " + flowType + " " + amount + " " + currency + " (" + itemType + ":" + itemId + ")");
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log("GameAnalytics design event: " + eventName + " = " + eventValue);
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Debug.Log("GameAnalytics business event: " + amount + " " + currency + " (" + itemType + ":" + itemId + ", " + cartType + ")");
        }

        /// <summary>
        /// The receipt and signature are not used; the SDK sends them with the event so that the
        /// purchase can be validated.
        /// </summary>
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Debug.Log("GameAnalytics Google Play business event: " + amount + " " + currency + " (" + itemType + ":" + itemId + ", " + cartType + ")");
        }
    }
}
