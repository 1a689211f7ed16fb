// Stand-in for Google Play Games (GooglePlayGames): a social platform whose local user never signs in.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform _instance;

        readonly LocalUser _localUser = new LocalUser();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform();
                }
                return _instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Debug.Log("PlayGamesPlatform activated");
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            // Answers an empty array, whichever IDs are asked for.
            callback(new IUserProfile[0]);
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Answers false without reporting any progress.
            callback(false);
        }
    }
}
