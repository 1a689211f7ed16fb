using System;
using UnityEngine;

namespace Galbezo.Social.Leaderboard
{
    [System.Serializable]
    public class LeaderboardEntry : IComparable<LeaderboardEntry>
    {
        public delegate void AvatarImageEvent(Texture2D AvatarImage);
        public event AvatarImageEvent OnAvatarImageUpdated;

        public string ID = "Unedfined";
        public string Name = "Undefined";        
        public int Score = 0;
        public Texture2D AvatarImage;        

        int IComparable<LeaderboardEntry>.CompareTo(LeaderboardEntry other)
        {
            // Reversed so Sort places higher scores first. With this at 80 and other at 50, the
            // result is -30 and this entry comes first.
            return other.Score - this.Score;
        }

        /// <summary>
        /// Returns if this entry is the local user
        /// </summary>
        public bool IsLocalUser { get; private set; }

        /// <summary>
        /// Marks this entry as the local user
        /// </summary>
        public void SetIsLocalUser()
        {
            // Can only be set, never cleared, for the life of the entry.
            this.IsLocalUser = true;
        }

        /// <summary>
        /// Sets the Avatar Image for this entry
        /// </summary>
        /// <param name="NewAvatarImage"></param>
        public void SetAvatarImage(Texture2D NewAvatarImage)
        {
            this.AvatarImage = NewAvatarImage;
            // Handlers receive the new texture, which may be null.
            if (OnAvatarImageUpdated != null) {
                OnAvatarImageUpdated.Invoke(NewAvatarImage);
            }
        }       
    }
}
