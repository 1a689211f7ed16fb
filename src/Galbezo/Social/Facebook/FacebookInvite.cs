/*
 * Opens the Facebook app request dialog with the given message and title, leaving the optional
 * arguments null, and logs the raw result.
 */
using UnityEngine;
using Facebook.Unity;

namespace Galbezo.Social.Facebook
{
    public class FacebookInvite : MonoBehaviour
    {
        public static void OpenNativeFriendInviteDialogue(string InviteMessage, string InviteTitle){
            FB.AppRequest(InviteMessage, null, null, null, null, null, InviteTitle, delegate (IAppRequestResult result) {
                Debug.Log(result.RawResult);
            });
        }
    }
}
