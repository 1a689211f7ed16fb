/*
 * Score system whose entries are a fixed array set on the component. Each update hands that same
 * array to the leaderboard, and reported local scores are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Galbezo.Social.Leaderboard
{
    public class NPCScoreSystem : LeaderboardScoreSystem
    {

        public LeaderboardEntry[] NPCs;

        public override IEnumerator RequestUpdate(Leaderboard RequestingLeaderboard)
        {
            RequestingLeaderboard.UpdateEntryGroup(ScoreSystemID, NPCs);
            yield return null;
        }

        public override void ReportNewLocalUserScore(int newLocalUserScore)
        {
            
        }
    }
}
