// Stands in for UnityEngine.Social and UnityEngine.SocialPlatforms (sign-in and leaderboard of the
// platform's game services): a plain stand-in, not the real service. The player is not signed in, so
// Authenticate answers false, unless the test's own Host.SignIn(true) signs them in; then
// localUser.authenticated is true and Authenticate answers true. ShowLeaderboardUI shows the
// leaderboard only while signed in, and Host.LeaderboardShownCount counts each time it was shown.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated => s_SignedIn;
            public string userName => s_SignedIn ? s_UserName : string.Empty;
            public void Authenticate(Action<bool> callback) => callback(s_SignedIn);
        }

        static LocalUser s_LocalUser;
        internal static bool s_SignedIn;
        internal static string s_UserName;
        internal static int s_LeaderboardShown;

        public static ILocalUser localUser => s_LocalUser ??= new LocalUser();

        public static void ShowLeaderboardUI()
        {
            if (s_SignedIn) s_LeaderboardShown++;
        }
    }
}
