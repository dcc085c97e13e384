// Stand-in of the Facebook SDK for Unity (Facebook.Unity.FB): a sign-in that signs in only with the
// user id and access token given by the environment (FB_USER_ID, FB_ACCESS_TOKEN); without them, and
// for app requests and invites, which it does not send, it answers cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get; private set; }

        /// <summary>
        /// Ignores onHideUnity and authResponse, which the SDK uses, and runs onInitComplete at
        /// once, inside this call.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>
        /// The permissions are ignored and no login dialog appears, unlike the SDK.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string userId = Environment.GetEnvironmentVariable("FB_USER_ID");
            string token = Environment.GetEnvironmentVariable("FB_ACCESS_TOKEN");
            Result result;
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(token))
            {
                Debug.Log("FB: no FB_USER_ID/FB_ACCESS_TOKEN in the environment, login cancelled");
                result = new Result(null);
            }
            else
            {
                IsLoggedIn = true;
                result = new Result(new AccessToken(token, userId));
            }
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Debug.Log("FB.AppRequest not sent: " + title + ": " + message);
            if (callback != null) callback(new Result(null));
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Debug.Log("FB.Mobile.AppInvite not sent: " + appLinkUrl);
                if (callback != null) callback(new Result(null));
            }
        }

        // A login with its token, or a cancelled answer.
        class Result : ILoginResult, IAppRequestResult, IAppInviteResult
        {
            public Result(AccessToken accessToken)
            {
                AccessToken = accessToken;
            }

            public AccessToken AccessToken { get; private set; }

            public string Error
            {
                // Always null here; in the SDK it holds the error text when a call fails.
                get { return null; }
            }

            public bool Cancelled
            {
                get { return AccessToken == null; }
            }
        }
    }
}
