// Stand-in for the Facebook SDK (not the SDK): no sign-in service is reached. Login signs in the
// local user with the permissions asked for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        private class LoginResult : ILoginResult
        {
            public AccessToken AccessToken { get; set; }
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            // The callback runs synchronously inside Init, where the real SDK calls it after an
            // asynchronous initialization.
            onInitComplete();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Login succeeds at once, with the operating system's user name as UserId and every
            // asked permission granted. The real SDK shows a login dialog that the user can cancel
            // or decline.
            AccessToken.CurrentAccessToken = new AccessToken { UserId = Environment.UserName, Permissions = permissions.ToList() };
            callback(new LoginResult { AccessToken = AccessToken.CurrentAccessToken });
        }
    }
}
