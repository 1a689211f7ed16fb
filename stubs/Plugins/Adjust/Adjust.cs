// Stand-in for the Adjust SDK (com.adjust.sdk): events are recorded as log lines, nothing is sent.
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustConfig
    {
    }

    public class AdjustEvent
    {
        public AdjustEvent(string eventToken)
        {
            EventToken = eventToken;
        }

        public string EventToken { get; private set; }
        public double? Revenue { get; private set; }
        public string Currency { get; private set; }

        public void setRevenue(double amount, string currency)
        {
            Revenue = amount;
            Currency = currency;
        }
    }

    public static class Adjust
    {
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            // Only logs here; the real Adjust SDK sends the event to Adjust's servers.
            Debug.Log("Adjust event: " + adjustEvent.EventToken + (adjustEvent.Revenue.HasValue ? " revenue " + adjustEvent.Revenue + " " + adjustEvent.Currency : string.Empty));
        }
    }
}
