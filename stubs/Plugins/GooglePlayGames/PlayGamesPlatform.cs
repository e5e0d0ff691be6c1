// Stand-in for the Google Play Games plug-in (GooglePlayGames): no Play services are on this machine,
// so the platform is unsupported and sign-in answers "not signed in".
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform s_instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance => s_instance ?? (s_instance = new PlayGamesPlatform());

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => s_instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate() => Instance;

        /// <summary>Sign-in fails: there is no Play Games service to sign in to.</summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: no Play Games service, not signed in");
            callback?.Invoke(false);
        }

        public bool IsAuthenticated() => false;

        /// <summary>No one is signed in: no player id and no token.</summary>
        public string GetUserId() => string.Empty;

        public string GetIdToken() => null;

        public void SignOut() { }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>What sign-in would ask for; nothing reads it, as sign-in never happens here.</summary>
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestServerAuthCode(bool forceRefresh) => this;
            public Builder RequestEmail() => this;
            public Builder RequestIdToken() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class PlatformUtils
    {
        /// <summary>False: the Play Games app is not on this machine.</summary>
        public static bool Supported => false;
    }
}
