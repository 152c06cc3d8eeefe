using System;
using System.Collections;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs before default scripts, so instance is set before others read it.
/// </summary>
[DefaultExecutionOrder(-2)]
public class CheckInternetTime : MonoBehaviour
{
    public static CheckInternetTime instance;

    private void Awake()
    {
        instance = this;
    }

    private IEnumerator Start()
    {
        // The request is awaited over frames, so the scene does not stand still while it runs.
        WWW www = new WWW("https://google.com");
        yield return www;
        DateTime timeFromServer = GetWebTime(www);

        Debug.Log("Local Unity Time " + DateTime.Now);
        Debug.Log("Global UTC time: " + timeFromServer);
    }

    /// <summary>
    /// Reads the HTTP Date header, giving up after about 2 seconds. On timeout or a failed parse
    /// the callback gets DateTime.MinValue.
    /// </summary>
    public IEnumerator GetWebTimeLong(Action<DateTime> result)
    {
        DateTime dateTime = DateTime.MinValue;
        float elapsedTime = 2f;
        using WWW www = new WWW("https://google.com");
        while (!www.isDone && www.error == null)
        {
            elapsedTime -= Time.deltaTime;
            if(elapsedTime < 0)
            {
                result.Invoke(dateTime);
                yield break;
            }
            yield return null;
        }
        string rawResponse;
        if (www.responseHeaders.TryGetValue("Date", out rawResponse) && DateTime.TryParse(rawResponse, out dateTime))
        {
            // A parsed server time is also stored in the save as a file time.
            UserSaves.instance.TimePointStopFactoryWork = dateTime.ToFileTime();
        }
        result.Invoke(dateTime);
    }

    /// <summary>
    /// Polls synchronously until the request (a new one unless one is given) finishes, releases
    /// it, then returns the header time in UTC, or MinValue when it is missing.
    /// </summary>
    public DateTime GetWebTime(WWW www = null)
    {
        if (www == null) www = new WWW("https://google.com");

        while (!www.isDone && www.error == null)
        {
            Thread.Sleep(1);
        }
        DateTime dateTime = DateTime.MinValue;
        string rawResponse;
        if (www.responseHeaders.TryGetValue("Date", out rawResponse))
        {
            DateTime.TryParse(rawResponse, out dateTime);
        }
        www.Dispose();
        return dateTime == DateTime.MinValue ? dateTime : dateTime.ToUniversalTime();
    }
}
