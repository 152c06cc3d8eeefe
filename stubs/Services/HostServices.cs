// Part of the host-side entry (not in Unity): the only way a test switches an outside service on or
// reads what it recorded. The defaults are an unpaid store, no ads, not signed in and an empty cloud;
// Host.Reset puts them back (to the state of the first Reset).
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public static partial class Host
    {
        // The store approves: initialisation succeeds, products are known, a purchase completes.
        public static void ApproveStorePurchases(bool approve) => UnityPurchasing.s_Approve = approve;

        // The ad network delivers: a request answers Loaded and showing raises Opened, Finished, Closed.
        public static void DeliverAds(bool deliver) => MyGoogleMobileAds.s_DeliverAds = deliver;

        // The player signs in to (or out of) the platform's game services.
        public static void SignIn(bool signedIn, string userName = "Player")
        {
            Social.s_SignedIn = signedIn;
            Social.s_UserName = userName;
        }

        // How many times the leaderboard was shown (only while signed in).
        public static int LeaderboardShownCount => Social.s_LeaderboardShown;

        // What the cloud holds: saved-game name to the bytes last pushed.
        public static IReadOnlyDictionary<string, byte[]> CloudFiles => CloudSaves.s_Files;
    }
}
