using System;
using System.Collections;
using UnityEngine.Networking;
using ZombieRanch.Utils;

/// <summary>
/// Connection check: a request to a web address; an answer without error means online.
/// </summary>
public static class InternetTools
{
    const string urlCheck = "https://google.com";

    /// <summary>
    /// The request runs on CoroutineHook, so the callback comes on a later frame.
    /// </summary>
    public static void CheckInternet(Action<bool> callBack)
    {
        CoroutineHook.Run(ProgramCheckInternet(callBack));
    }

    static IEnumerator ProgramCheckInternet(Action<bool> callBack)
    {
        UnityWebRequest request = UnityWebRequest.Get(urlCheck);
        yield return request.SendWebRequest();

        callBack(!request.isNetworkError && !request.isHttpError);
    }
}
