/*
 * Drives Facebook setup by initializing the SDK if needed, activating the app and logging in with
 * publish permissions if not yet logged in. A successful login is remembered in PlayerPrefs, so
 * Start repeats the sequence on later launches. Other components poll IsReady or yield RunInit to
 * wait for it.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace Galbezo.Social.Facebook
{
    public class FacebookStatus : MonoBehaviour
    {
        /// <summary>
        /// Only the key's presence is checked; its value is always written as 1.
        /// </summary>
        public const string WAS_LOGGED_IN = "user_galbezo_facebook_connected";

        /// <summary>
        /// All four are requested together at login, and FacebookLeaderboard needs publish_actions
        /// in the resulting token.
        /// </summary>
        public string[] Permissions = 
        {
            "publish_actions",
            "public_profile",
            "user_friends",
            "user_games_activity"
        };

        public void Init(System.Action OnInitialized)
        {
            StartCoroutine(RunInit(OnInitialized));
        }

        public IEnumerator RunInit()
        {
            // Lets other coroutines yield until the sequence ends, with no callback.
            yield return StartCoroutine(RunInit(null));
        }

        public void Start()
        {
            if (PlayerPrefs.HasKey(WAS_LOGGED_IN))
                StartCoroutine(RunInit(null));
        }

        private IEnumerator RunInit(System.Action OnInitialized)
        {
          
            if (!FB.IsInitialized)
            {
                bool IsInitializing = true;
                FB.Init(() => {
                    IsInitializing = false;
                });

                while (IsInitializing)
                    yield return null;

                // If the init callback ran but the SDK is still not initialized, the sequence
                // stops before login and leaves the saved flag as it was.
                if (!FB.IsInitialized)
                    yield break;
            }
            
            FB.ActivateApp();
            Debug.Log("Facbook: App Activated.");

            if (!FB.IsLoggedIn)
            {

                bool IsLoggingIn = true;
                FB.LogInWithPublishPermissions(Permissions, delegate (ILoginResult Result) {
                    Debug.Log("Login result: " + Result);
                    IsLoggingIn = false;
                });

                while (IsLoggingIn)
                    yield return null;
                
                if (!FB.IsLoggedIn)
                {
                    // A failed or cancelled login clears the flag, so Start stops attempting login
                    // on later launches.
                    PlayerPrefs.DeleteKey(WAS_LOGGED_IN);
                    yield break;
                }
            }

            PlayerPrefs.SetInt(WAS_LOGGED_IN, 1);
            Debug.Log("Facebook: Logged In");
            if (OnInitialized != null)
            { 
                OnInitialized.Invoke();
            }

            yield return null;
        }

        public bool IsReady()
        {
            return FB.IsInitialized && FB.IsLoggedIn;
        }

        public void LogOut()
        {
            PlayerPrefs.DeleteKey(WAS_LOGGED_IN);
            FB.LogOut();
            
            Debug.Log("Faceook: Logged out.");
        }
    }
}
