/*
 * Leaderboard score source backed by the Facebook Graph API. To read, RequestUpdate runs
 * RunRequestLeaderboard, which fetches app/scores and turns each row into a LeaderboardEntry. The
 * list goes back through a callback into the leaderboard's entry group, and then one
 * LoadAvatarImage coroutine starts per entry. To write, ReportNewLocalUserScore calls SubmitScore,
 * which runs RunSubmitScore to post to /me/scores. Both paths use a FacebookStatus component on
 * the same GameObject for init and login. Each Graph call becomes a coroutine wait through a local
 * flag that its callback clears.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Galbezo.Social.Leaderboard;
using UnityEngine;
using UnityEngine.Networking;

namespace Galbezo.Social.Facebook
{
    /// <summary>
    /// Facebook implementation of score system for leaderboard
    /// Can request leaderboard and submit scores 
    /// - currently no request for all friends
    /// - no request for 6-month-totals
    /// </summary>
    public class FacebookLeaderboard : LeaderboardScoreSystem
    {
        /// <summary>
        /// Checked against the current token before reading the board or posting a score. Without
        /// it, RequestUpdate skips the request and RunSubmitScore tries one re-login.
        /// </summary>
        static readonly string REQUIRED_PERMISSION = "publish_actions";

        /// <summary>
        /// Puts the Facebook component into the correct state to publish a score.
        /// Submits a users score to the Facebook leaderboard.
        /// </summary>
        public void SubmitScore(int Score, System.Action OnSuccess)
        {
            StartCoroutine(RunSubmitScore(Score, OnSuccess));
        }

        /// <summary>
        /// Requests a new leaderboard
        /// </summary>
        /// <param name="RequestingLeaderboard"></param>
        /// <returns></returns>
        public override IEnumerator RequestUpdate(Galbezo.Social.Leaderboard.Leaderboard RequestingLeaderboard)
        {
            // Without publish permission nothing reaches the leaderboard. The group's update time
            // then stays old, so Leaderboard.UpdateScoreSystems asks again on its next ten-second
            // pass.
            if (IsReadyToPublishToFacebook()) {
                yield return StartCoroutine(RunRequestLeaderboard(
                    delegate (List<LeaderboardEntry> Result)
                    {
                        // Replaces the whole group keyed by ScoreSystemID. A failed request still
                        // arrives here as an empty list and clears the group's earlier entries.
                        RequestingLeaderboard.UpdateEntryGroup(ScoreSystemID, Result.ToArray());
                    })
                );
            }
        }

        /// <summary>
        /// Runs submiting data to Facebook.
        /// First initializing and login if necessary.
        /// </summary>
        public IEnumerator RunSubmitScore(int Score, System.Action OnSuccess)
        {
            // Gives a login already under way, such as one started by FacebookStatus.Start, one
            // second to finish. If the SDK is still not initialized and logged in, the submission
            // is dropped without a log.
            if (!GetComponent<FacebookStatus>().IsReady()) {
                yield return new WaitForSeconds(1);
                if (!GetComponent<FacebookStatus>().IsReady()) {
                    yield break;
                }
            }

            if (!IsReadyToPublishToFacebook()) {
                Debug.Log("No publishing permissions. Init Facebook again.");
                // Runs the full init and login sequence once, then rechecks the permission; a
                // second miss aborts.
                yield return StartCoroutine(GetComponent<FacebookStatus>().RunInit());

                if (!IsReadyToPublishToFacebook()) {
                    Debug.LogWarning("Cannot publish to facebook. Abort.");
                    yield break;
                }
            }

            // Cleared by the Graph callback. The loop after the call yields one frame at a time
            // while the flag is true, so callers can yield on the POST.
            bool IsSubmitting = true;

            Dictionary<string, string> Data = new Dictionary<string, string>();
            // Sent as a form field holding decimal text, so 250 becomes "250".
            Data.Add("score", Score.ToString());

            FB.API("/me/scores",
                HttpMethod.POST,
                delegate (IGraphResult r)
                {
                    Debug.Log("Score submission result: " + r);
                    IsSubmitting = false;
                }, Data);            

            while (IsSubmitting) {
                yield return null;
            }

            Debug.Log("Facebook: Score submission end");
            yield return null;
        }

        /// <summary>
        /// Returns true if init and login was successfull.
        /// </summary>
        /// <returns></returns>
        static bool IsReadyToPublishToFacebook()
        {
            // The null test comes first, so Permissions is only read when a token exists.
            return AccessToken.CurrentAccessToken != null
                && AccessToken.CurrentAccessToken.Permissions.Contains(REQUIRED_PERMISSION);
        }

        /// <summary>
        /// Starts the request for facebook leaderboards.
        /// </summary>
        public void RequestLeaderboard(System.Action<List<LeaderboardEntry>> OnSuccess)
        {
            StartCoroutine(RunRequestLeaderboard(OnSuccess));
        }

        /// <summary>
        /// Running the request for leaderboards.
        /// </summary>
        public IEnumerator RunRequestLeaderboard(System.Action<List<LeaderboardEntry>> OnSuccess)
        {
            Debug.Log("Facebook: request leaderboard");
            if (!GetComponent<FacebookStatus>().IsReady()) { // blocking
                // Unlike RunSubmitScore, there is no one-second wait here. It goes straight into
                // the init and login sequence and stops if the SDK is still not ready.
                yield return GetComponent<FacebookStatus>().RunInit();
                if (!GetComponent<FacebookStatus>().IsReady()) {
                    Debug.LogWarning("Facebook: not ready to request leaderboard");
                    yield break;
                }
            }

            List<LeaderboardEntry> Entries = new List<LeaderboardEntry>();
            // Entries stays empty if the request errs or is cancelled. The flag is cleared in both
            // cases, so the wait below ends once the callback runs.
            bool IsRequestingData = true;

            FB.API("app/scores",
                HttpMethod.GET,
                delegate (IGraphResult result) {
                    Debug.Log(result);

                    if (string.IsNullOrEmpty(result.Error) && !result.Cancelled) {
                        // Each element is read as a dictionary with a score value and a nested
                        // user dictionary holding name and id.
                        List<object> LoadedData = result.ResultDictionary["data"] as List<object>;

                        for (int i = 0; i < LoadedData.Count; i++) {
                            string ScoreString;
                            try {
                                // Any failure reading the score, such as a missing key, falls back
                                // to "0".
                                ScoreString = System.Convert.ToString((((Dictionary<string, object>)LoadedData[i])["score"]));
                            }
                            catch (System.Exception) {
                                ScoreString = "0";
                            }

                            Dictionary<string, object> ResultUser = ((Dictionary<string, object>)LoadedData[i])["user"] as Dictionary<string, object>;

                            string PlayerName = System.Convert.ToString(ResultUser["name"]);                            
                            string PlayerID = System.Convert.ToString(ResultUser["id"]);

                            int PlayerScore = 0;
                            // TryParse leaves 0 when the text is not a whole number within int
                            // range. So "1500" gives 1500, while "abc" or "1.5" gives 0.
                            int.TryParse(ScoreString, out PlayerScore);

                            LeaderboardEntry NewEntry = new LeaderboardEntry();
                            NewEntry.ID = PlayerID;
                            NewEntry.Name = PlayerName;                            
                            NewEntry.Score = PlayerScore;

                            // Marks the signed-in user's own row by id. Leaderboard.UpdateEntries
                            // folds such rows into its "You" entry instead of listing them.
                            if (AccessToken.CurrentAccessToken.UserId.Equals(PlayerID)){
                                NewEntry.SetIsLocalUser();                                
                            }

                            Entries.Add(NewEntry);
                        }
                    }

                    IsRequestingData = false;
                });

            while (IsRequestingData) {
                yield return null;
            }

            Debug.Log("Facebook: Leaderboard data created with entries: " + Entries.Count);
            // The list is handed over before any avatar has loaded. Avatars arrive later through
            // SetAvatarImage, whose OnAvatarImageUpdated event lets holders such as the
            // leaderboard's "You" entry pick them up.
            if (OnSuccess != null) {
                OnSuccess.Invoke(Entries);
            }

            // load avatar images
            foreach (LeaderboardEntry Entry in Entries) {
                // One coroutine per entry on this component, so all avatar lookups run side by
                // side and finish in any order.
                StartCoroutine(LoadAvatarImage(Entry));
            }

            yield return null;
        }

        /// <summary>
        /// Runs a given Entry and loads the avatar image for it. 
        /// Uses caching to directory "FacebookUtils.GetLeaderboardAvatarDirectory()" via 'DoCacheAvatarImages' 
        /// Caching can be deactivated via 'DoCacheAvatarImages'
        /// </summary>
        /// <param name="Entry">The Entry to load avatar image for.</param>
        private IEnumerator LoadAvatarImage(LeaderboardEntry Entry)
        {
            // Get Facebook preferred avatar url

            bool IsRequesting = true;
            string FacebookPictureURL = null;

            // Asks for picture metadata rather than the image itself. With only an id,
            // GetPictureURL yields a path like "/123/picture?g&redirect=false", whose JSON reply
            // holds the image address under data.url.
            FB.API(
                FacebookUtils.GetPictureURL(Entry.ID),
                HttpMethod.GET,
                delegate (IGraphResult result) {
                    // Only an error-free reply is parsed. DeserializePictureURLString returns null
                    // for a reply that is not a JSON object, which leaves the URL null and skips
                    // all loading below.
                    if (result.Error == null) {
                        FacebookPictureURL = FacebookUtils.DeserializePictureURLString(result.RawResult);
                        Debug.Log("Facebook: avatar url: " + FacebookPictureURL);
                    }
                    else {
                        Debug.LogWarning(result.Error);
                    }
                    IsRequesting = false;              
                });

            while (IsRequesting) {
                yield return null;
            }

            if (FacebookPictureURL != null) // maybe we do not get one
            {
                // caching activated: re use cached image if available and < 2 days
                if (DoCacheAvatarImages)
                {
                    string LocalFilePath = FacebookUtils.GetAvatarImagePath(Entry.ID);
                    if (File.Exists(LocalFilePath))
                    {
                        // Age comes from the file's last write time. A file written 36 hours ago
                        // gives 1.5 days and is reused; one written 3 days ago is downloaded
                        // again.
                        System.TimeSpan Delta = new System.TimeSpan(System.DateTime.Now.Ticks - File.GetLastWriteTime(LocalFilePath).Ticks);
                        if (Delta.TotalDays < 2)
                        {
                            byte[] fileData = File.ReadAllBytes(LocalFilePath);
                            // The texture starts at 2 by 2, and LoadImage resizes it to the
                            // dimensions stored in the file.
                            Texture2D CachedAvatarTexture = new Texture2D(2, 2);
                            CachedAvatarTexture.LoadImage(fileData);

                            Debug.Log("Loaded cached avatar image for user " + Entry.ID);
                            Entry.SetAvatarImage(CachedAvatarTexture);

                            // A cache hit ends here, skipping the download and leaving the file's
                            // write time unchanged.
                            yield break;
                        }
                    }
                }

                // request image from server
                WWW www = new WWW(FacebookPictureURL);
                yield return www;

                // a failed download only has the error texture: keep no avatar and cache nothing
                if (!string.IsNullOrEmpty(www.error))
                {
                    www.Dispose();
                    yield break;
                }

                // notify object about new avatar
                Texture2D AvatarImageTexture = www.texture;
                www.Dispose();
                Entry.SetAvatarImage(AvatarImageTexture);

                // save texture to disk
                if (DoCacheAvatarImages)
                {
                    try
                    {
                        // Re-encodes as JPG whatever format was downloaded, matching the .jpg
                        // extension of the cache path.
                        byte[] bytes = AvatarImageTexture.EncodeToJPG();
                        string LocalFilePath = FacebookUtils.GetAvatarImagePath(Entry.ID);
                        Directory.CreateDirectory(FacebookUtils.GetLeaderboardAvatarDirectory());

                        File.Delete(LocalFilePath);                                                // remove cached image if available. Reacreate in any case
                        // A fresh write resets the last write time, which restarts the two-day
                        // reuse window checked above.
                        File.WriteAllBytes(FacebookUtils.GetAvatarImagePath(Entry.ID), bytes);

                        Debug.Log("Saved image for user " + Entry.ID);
                    }
                    catch
                    {
                        // The avatar is already set on the entry, so a failed save only costs
                        // reuse on a later load.
                        Debug.LogWarning("Cannot store avatar image for user " + Entry.ID);
                    }
                }
            }

            yield return null;
        }

        /// <summary>
        /// Read at both the cache lookup and the save step. With false, every avatar comes from a
        /// fresh download and nothing is written to disk.
        /// </summary>
        public bool DoCacheAvatarImages = true;

        public override void ReportNewLocalUserScore(int newLocalUserScore)
        {
            // Leaderboard calls this for every reported score, higher or not. The submission runs
            // as a coroutine and is not awaited.
            SubmitScore(newLocalUserScore,null);
        }
    }
}
