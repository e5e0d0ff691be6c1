// Stand-in for the Facebook SDK (Facebook.Unity): there is no Facebook service on this machine, so a
// sign-in answers "not signed in" (no access token) with an error.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult
    {
        string Error { get; }
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
    }

    public static class FB
    {
        sealed class LoginResult : ILoginResult
        {
            public string Error { get; set; }
            public AccessToken AccessToken => null;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Debug.Log("FB: no Facebook service, not signed in");
            callback?.Invoke(new LoginResult { Error = "not signed in" });
        }
    }
}
