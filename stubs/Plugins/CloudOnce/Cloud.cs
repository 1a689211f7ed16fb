// Stand-in for CloudOnce (Cloud, Leaderboards, CloudOnceUtils): nobody signs in to a cloud service; variables stay local.
using System;
using System.Text;
using UnityEngine;

namespace CloudOnce
{
    public static class Cloud
    {
        public static event Action<bool> OnSignedInChanged;

        /// <summary>
        /// Always false here and OnSignedInChanged is never raised; real CloudOnce reports the
        /// platform sign-in state.
        /// </summary>
        public static bool IsSignedIn
        {
            get { return false; }
        }
    }

    public class UnifiedLeaderboard
    {
        public UnifiedLeaderboard(string id)
        {
            ID = id;
        }

        public string ID { get; private set; }
    }

    public static class Leaderboards
    {
        public static readonly UnifiedLeaderboard Highscore_International = new UnifiedLeaderboard("Highscore_International");
    }
}

namespace CloudOnce.Internal.Utils
{
    public static class CloudOnceUtils
    {
        public static string ToBase64String(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string FromBase64StringToString(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}
