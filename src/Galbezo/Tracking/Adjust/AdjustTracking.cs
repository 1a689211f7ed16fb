/*
 * Looks up the Adjust token for one of the game's event ids, loading the token table from
 * Resources the first time it is needed, and hands built events to the Adjust SDK.
 */
using System.Collections.Generic;
using com.adjust.sdk;
using UnityEngine;

namespace Galbezo.Tracking.Adjust
{
    /// <summary>
    /// Turns the game's event ids into Adjust events, using the token table in
    /// Resources/EventTokenMap.
    /// </summary>
    public static class AdjustTracking
    {
        static Dictionary<string, string> _tokens;

        public static AdjustEvent NewEvent(string eventId)
        {
            if (_tokens == null)
                _tokens = Resources.Load<EventTokenMap>("EventTokenMap").GetDictionary();

            string token;
            // An unknown id only logs a warning, because TryGetValue leaves token null and the
            // event is still built with it.
            if (!_tokens.TryGetValue(eventId, out token))
                Debug.LogWarning("AdjustTracking: no event token for " + eventId);
            return new AdjustEvent(token);
        }

        public static void Track(AdjustEvent adjustEvent)
        {
            com.adjust.sdk.Adjust.trackEvent(adjustEvent);
        }
    }
}
