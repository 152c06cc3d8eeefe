// Stands in for the game's wrapper around an ad network (Google Mobile Ads interstitials): a plain
// stand-in, no ad network. A request answers FailedToLoad at once, unless the test's own
// Host.DeliverAds(true) makes it deliver an ad: then it answers Loaded, and ShowInterstitialAD raises
// Opened, Finished and Closed, in that order, on the request's callback.
using System;

public enum ADSCallBack { Loaded, FailedToLoad, Opened, Closed, LeaveApp, Finished }

public class MyGoogleMobileAds
{
    static MyGoogleMobileAds s_Instance;
    internal static bool s_DeliverAds;

    Action<ADSCallBack> m_Callback;
    bool m_Loaded;

    public static MyGoogleMobileAds instance => s_Instance ??= new MyGoogleMobileAds();

    public void RequestInterstitiaAD(Action<ADSCallBack> callback)
    {
        m_Callback = callback;
        m_Loaded = s_DeliverAds;
        callback(m_Loaded ? ADSCallBack.Loaded : ADSCallBack.FailedToLoad);
    }

    // Shows the loaded ad once; without one nothing is shown.
    public void ShowInterstitialAD()
    {
        if (!m_Loaded) return;
        m_Loaded = false;
        m_Callback(ADSCallBack.Opened);
        m_Callback(ADSCallBack.Finished);
        m_Callback(ADSCallBack.Closed);
    }
}
