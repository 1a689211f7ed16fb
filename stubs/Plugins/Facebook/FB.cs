// Stand-in for the Facebook SDK for Unity (Facebook.Unity): init succeeds, nobody is logged in, logins and dialogs answer cancelled, Graph calls answer an error.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    /// <summary>
    /// Every callback here runs at once, before its call returns; the SDK answers its logins,
    /// dialogs and Graph calls later.
    /// </summary>
    public static class FB
    {
        const string NotAvailable = "Facebook is not available";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("FB.Init");
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("FB.LogOut");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Debug.Log("FB.LogInWithReadPermissions: " + string.Join(",", permissions) + " -> cancelled");
            callback(FacebookResult.Cancel());
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Debug.Log("FB.LogInWithPublishPermissions: " + string.Join(",", permissions) + " -> cancelled");
            callback(FacebookResult.Cancel());
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Debug.Log("FB.API " + method + " " + query + " -> error");
            // The error is always the fixed text above, whatever the query or method; formData is
            // ignored.
            callback(FacebookResult.Fail(NotAvailable));
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Debug.Log("FB.AppRequest \"" + title + "\": " + message + " -> cancelled");
            callback(FacebookResult.Cancel());
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Debug.Log("FB.Mobile.AppInvite " + appLinkUrl + " -> cancelled");
                callback(FacebookResult.Cancel());
            }
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }
    }
}
