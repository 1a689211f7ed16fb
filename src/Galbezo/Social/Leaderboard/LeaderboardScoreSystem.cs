using UnityEngine;
using System.Collections;
using System;

namespace Galbezo.Social.Leaderboard
{
    
    /// <summary>
    /// An implementation of a Leaderboard Entry System
    /// </summary>
    [System.Serializable]
    public abstract class LeaderboardScoreSystem : MonoBehaviour
    {
        /// <summary>
        /// Without an inspector value, each instance gets a random ID. The ID also names its entry
        /// group in Leaderboard.
        /// </summary>
        public string ScoreSystemID = "ScoreSystem_" + new System.Random().Next();
        /// <summary>
        /// Time to live for leaderboard. May be ignored by Leaderboard
        /// </summary>
        public int TimeValidityMinutes = 5;
        
        /// <summary>
        /// Requests a new leaderboard, should be given to Leaderboard in onSuccess
        /// </summary>
        /// <param name="RequestingLeaderboard">The leaderboard requesting the call</param>
        public abstract IEnumerator RequestUpdate(Leaderboard RequestingLeaderboard);

        /// <summary>
        /// Called for every reported score, whether it went up or down.
        /// </summary>
        public abstract void ReportNewLocalUserScore(int newLocalUserScore);
    }
}
