using UnityEngine;

/// <summary>
/// The platform's leaderboard screen.
/// </summary>
public static class GPS_LeaderBoard
{
    /// <summary>
    /// A player who is not signed in is signed in first; the board opens only if that succeeds.
    /// </summary>
    public static void ShowUI()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            GPS_Manager.InitAndSignIn((success) =>
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
            });
        }
    }
}
