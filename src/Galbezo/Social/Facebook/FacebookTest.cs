/*
 * Public hooks that find the first FacebookStatus or FacebookLeaderboard in the scene and start
 * init, submit a random score or request the leaderboard.
 */
using System.Collections.Generic;
using Galbezo.Social.Leaderboard;
using UnityEngine;

namespace Galbezo.Social.Facebook
{
    public class FacebookTest : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Init()
        {
            FindObjectOfType<FacebookStatus>().Init(null);
        }

        public void SubmitScore()
        {
            // The integer Range excludes its maximum, so the score is 0 to 99.
            FindObjectOfType<FacebookLeaderboard>().SubmitScore(Random.Range(0, 100), null);
        }

        public void RequestLeaderboard()
        {
            FindObjectOfType<FacebookLeaderboard>().RequestLeaderboard(delegate (List<LeaderboardEntry> Result)
            {
                Debug.Log("leaderboard receveid");
            });
        }
    }
}
