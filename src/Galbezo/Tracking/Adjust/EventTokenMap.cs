/*
 * Asset holding pairs of an id and an Adjust event token. GetDictionary builds a new id-to-token
 * lookup on each call.
 */
using UnityEngine;
using System.Linq.Expressions;
using System.Collections.Generic;
using System;

namespace Galbezo.Tracking.Adjust
{
    public class EventTokenMap : ScriptableObject
    {
        [Serializable]
        public class MappedEventToken
        {
            public string id;
            public string adjustEventToken;
        }

        public MappedEventToken[] eventTokens;

        public Dictionary<string, string> GetDictionary()
        {
            Dictionary<string, string> map = new Dictionary<string, string>();

            for (int i = 0; i < eventTokens.Length; i++)
            {
                // Uses indexer assignment, not Add, so a repeated id keeps its last token instead
                // of throwing.
                map[eventTokens[i].id] = eventTokens[i].adjustEventToken;
            }

            return map;
        }
    }
}
