using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Galbezo.Social.Leaderboard
{
    /// <summary>
    /// Leaderboard combining the entries of one or more score systems
    /// </summary>
    public class Leaderboard : MonoBehaviour
    {
        /// <summary>
        /// A leaderboard can have one or more score systems, for example Facebook-Score or NPC-Score
        /// </summary>
        public LeaderboardScoreSystem[] ScoreSystems;

        /// <summary>
        /// Image to show for local user
        /// </summary>
        public Texture2D LocalUserImage;

        /// <summary>
        /// Optionally request updates when the leaderboard is enabled  
        /// </summary>
        public bool RunAutomaticUpdates = true;

        public delegate void LeaderboardEvent();
        public event LeaderboardEvent OnLeaderboardDataUpdated;

        /// <summary>
        /// Best score reported this session. It starts at 0 and is only ever raised.
        /// </summary>
        private int LocalUserScore;

        /// <summary>
        /// Returns the entries of this leaderboard
        /// </summary>
        public LeaderboardEntry[] Entries { get; private set; }
        /// <summary>
        /// Keyed by lowercased ScoreSystemID, so IDs that differ only in case share one group.
        /// </summary>
        Dictionary<string, LeaderboardEntryGroup> EntryGroups = new Dictionary<string, LeaderboardEntryGroup>();

        /// <summary>
        /// Called by Leaderboard Score System
        /// </summary>
        /// <param name="EntryGroup"></param>
        /// <param name="NewEntries"></param>
        public void UpdateEntryGroup(string EntryGroup, LeaderboardEntry[] NewEntries)
        {
            Debug.Log("Update entry group " + EntryGroup);
            GetEntryGroup(EntryGroup).UpdateEntries(NewEntries);
            UpdateEntries();
        }

        /// <summary>
        /// Updates the entries array from all existing entry group
        /// </summary>
        private void UpdateEntries()
        {
            // Rebuilt from scratch each time: a fresh "You" entry plus every non-local entry from
            // all groups.
            List<LeaderboardEntry> NewEntries = new List<LeaderboardEntry>();

            // add local user
            LeaderboardEntry LocalEntry = new LeaderboardEntry();
            LocalEntry.SetIsLocalUser();
            LocalEntry.SetAvatarImage(LocalUserImage);
            LocalEntry.Name = "You";
            LocalEntry.Score = LocalUserScore;

            NewEntries.Add(LocalEntry);
            // The "You" entry of the last rebuild, whose avatar forwarding is moved to the new one.
            LeaderboardEntry OldLocalEntry = Entries == null ? null : Array.Find(Entries, e => e.IsLocalUser);
            
            foreach (LeaderboardEntryGroup EntryGroup in EntryGroups.Values)
            {
                if (EntryGroup.Entries != null)
                {
                    foreach (LeaderboardEntry Entry in EntryGroup.Entries)
                    {
                        // The score system's row for the signed-in user only lends its name and
                        // avatar. The score shown stays LocalUserScore.
                        if (Entry.IsLocalUser)
                        {
                            LocalEntry.SetAvatarImage(Entry.AvatarImage);
                            LocalEntry.Name = Entry.Name;

                            // Avatar downloads that finish later for that row are forwarded to the
                            // "You" entry.
                            if (OldLocalEntry != null) {
                                Entry.OnAvatarImageUpdated -= OldLocalEntry.SetAvatarImage;
                            }
                            Entry.OnAvatarImageUpdated += LocalEntry.SetAvatarImage;
                        }
                        else {
                            NewEntries.Add(Entry);
                        }
                    }
                }
            }

            // LeaderboardEntry's comparison puts the highest score first.
            NewEntries.Sort();

            Entries = NewEntries.ToArray();

            if (OnLeaderboardDataUpdated != null)
            {
                OnLeaderboardDataUpdated.Invoke();
            }
        }

        /// <summary>
        /// Returns a leaderboard group, creates one if not existing
        /// </summary>
        /// <param name="EntryGroup"></param>
        /// <returns></returns>
        private LeaderboardEntryGroup GetEntryGroup(string EntryGroup)
        {
            // Lowercased so lookups match regardless of the ID's case.
            EntryGroup = EntryGroup.ToLower();

            if (!EntryGroups.ContainsKey(EntryGroup))
            {
                EntryGroups.Add(EntryGroup, new LeaderboardEntryGroup());
            }

            return EntryGroups[EntryGroup];
        }


        /// <summary>
        /// Report a new score for this user
        /// </summary>
        /// <param name="NewLocalUserScore"></param>
        public void ReportNewLocalUserScore(int NewLocalUserScore)
        {
            ReportNewLocalUserScore(NewLocalUserScore, null);
        }

        /// <summary>
        /// Report a new score for this user
        /// </summary>
        /// <param name="NewLocalUserScore"></param>
        public void ReportNewLocalUserScore(int NewLocalUserScore, List<LeaderboardEntry> BeatenEntriesList)
        {
            // Only an improvement rebuilds the board and collects beaten entries.
            if (NewLocalUserScore > LocalUserScore)
            {
                if (BeatenEntriesList != null && Entries != null)
                {
                    // add beaten entris to this list
                    foreach (LeaderboardEntry Entry in Entries)
                    {
                        // Beaten means the score is at least the old score and below the new one.
                        // With old 50 and new 80, entries scoring 50 to 79 are added, excluding
                        // the local user's rows.
                        if (Entry.Score >= LocalUserScore && Entry.Score < NewLocalUserScore && !Entry.IsLocalUser)
                        {
                            BeatenEntriesList.Add(Entry);
                        }
                    }
                }

                // score went up
                LocalUserScore = NewLocalUserScore;
                UpdateEntries();
            }

            // score went anyway up or down
            foreach (LeaderboardScoreSystem ScoreSystem in ScoreSystems)
            {
                // ScoreSystems must be assigned in the inspector before any score is reported.
                ScoreSystem.ReportNewLocalUserScore(NewLocalUserScore);
            }
        }

        public void Start()
        {
            StartCoroutine(RunUpdate());
        }

        /// <summary>
        /// Runs automatically update if enabled
        /// </summary>
        /// <returns></returns>
        IEnumerator RunUpdate()
        {
            yield return new WaitForSeconds(0.1f); // when enable, do not run immediatly

            // The loop ends once the object is inactive. Start runs only once, so the loop does
            // not resume when the object is re-enabled.
            while (gameObject.activeSelf)
            {
                if (RunAutomaticUpdates)
                {
                    UpdateScoreSystems();
                }

                // Polls every 10 seconds. Actual requests are throttled per system by
                // TimeValidityMinutes.
                yield return new WaitForSeconds(10);
            }
        }

        /// <summary>
        /// Requests a new score list
        /// </summary>
        public void UpdateScoreSystems()
        {
            foreach (LeaderboardScoreSystem ScoreSystem in ScoreSystems)
            {
                Debug.Log(ScoreSystem);
                // A group never updated has EntryUpdateTime 0, so the gap is huge and the first
                // pass always requests. With TimeValidityMinutes 5, an update 3 minutes old is
                // skipped.
                System.TimeSpan TimeFromLastUpdate = new System.TimeSpan(System.DateTime.Now.Ticks - GetEntryGroup(ScoreSystem.ScoreSystemID).EntryUpdateTime);
                if (TimeFromLastUpdate.TotalMinutes >= ScoreSystem.TimeValidityMinutes)
                {
                    StartCoroutine(ScoreSystem.RequestUpdate(this));
                }
            }
        }

        /// <summary>
        /// Internal data structure used for multiple score system
        /// </summary>
        private class LeaderboardEntryGroup
        {
            public LeaderboardEntry[] Entries;
            /// <summary>
            /// DateTime.Now ticks of the last delivery, or 0 before the first one.
            /// </summary>
            public long EntryUpdateTime;

            public void UpdateEntries(LeaderboardEntry[] NewEntries)
            {
                this.Entries = NewEntries;
                this.EntryUpdateTime = System.DateTime.Now.Ticks;
            }
        }
    }
}
