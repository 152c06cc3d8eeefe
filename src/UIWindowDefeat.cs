/*
 * Shows the defeat result window, which clears the victory streak and counts defeats in a row. On
 * every second defeat in a row it locks the buttons, shows the processing screen, checks the
 * connection and requests an interstitial ad. The ad's callbacks unlock the buttons and hide the
 * screen when loading fails or the ad is closed, leaves the app or finishes, and Finished also
 * runs the award callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIWindowDefeat : UIWindowCompleteLevel
{
    /// <summary>
    /// Static, so the count carries over from one defeat window to the next instead of restarting
    /// with each window.
    /// </summary>
    public static int countDefeatInRow;

    protected override void Start()
    {
        base.Start();

        UIWindowVictory.countVictoryInRow = 0;
        countDefeatInRow++;

        // Example: the first defeat raises the count to 1 and shows nothing; the second raises it
        // to 2, requests the ad and sets the count back to 0, so the third starts over at 1.
        if (countDefeatInRow == 2)
        {
            TryShowAD(OnCompleteShowForcedAD);
            countDefeatInRow = 0;
        }
    }
    void OnCompleteShowForcedAD()
    {
    }
    protected override bool isVictory { get { return false; } }
    protected override ID_Window idWindow { get { return ID_Window.WindowDefeat; } }
    protected override void OnCompleteUpScore() 
    {
        base.OnCompleteUpScore();
        // The buttons become clickable only after the base score step has completed.
        SetInteractibleButtons(true);   
    }
    void TryShowAD(Action awardMethod)
    {
        // The buttons stay locked and the processing screen stays up until one of the end branches
        // below runs, including the offline branch.
        SetInteractibleButtons(false);
        GeneralManager.ShowProcessingScreen();
        InternetTools.CheckInternet((success) => 
        {
            if (success) 
            {
                MyGoogleMobileAds.instance.RequestInterstitiaAD((adsCallback) =>
                {
                    switch (adsCallback)
                    {
                        case ADSCallBack.Loaded:
                            {
                                Debug.Log("on ad Loaded");
                                MyGoogleMobileAds.instance.ShowInterstitialAD();
                                break;
                            }
                        case ADSCallBack.FailedToLoad:
                            {
                                Debug.Log("on ad FailedToLoad");
                                SetInteractibleButtons(true);
                                GeneralManager.HideProcessingScreen();
                                break;
                            }
                        // Opened changes nothing, so the processing screen stays up while the ad
                        // is showing.
                        case ADSCallBack.Opened: break;
                        case ADSCallBack.Closed:
                        case ADSCallBack.LeaveApp:
                            {
                                Debug.Log("on ad Closed Opened LeaveApp");
                                SetInteractibleButtons(true);
                                GeneralManager.HideProcessingScreen();
                                break;
                            }
                        case ADSCallBack.Finished:
                            {
                                awardMethod();
                                SetInteractibleButtons(true);
                                GeneralManager.HideProcessingScreen();
                                break;
                            }
                    }
                });
            }
            else { GeneralManager.HideProcessingScreen(); SetInteractibleButtons(true); }
        });
    }
}
