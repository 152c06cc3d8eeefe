using System;
using UnityEngine;

/// <summary>
/// Sign-in to the platform's game services.
/// </summary>
public static class GPS_Manager
{
    public static void InitAndSignIn(Action<bool> callBack)
    {
        Social.localUser.Authenticate((success) =>
        {
            Debug.Log("Sign in to game services: " + success);
            callBack(success);
        });
    }
}
