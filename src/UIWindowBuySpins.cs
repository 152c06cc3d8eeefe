/*
 * Sells spin packs by in-app purchase and gives a free pack for watching an interstitial ad once
 * per cooldown. Purchase buttons follow the same flow as the resurrection window: hidden until IAP
 * is initialized, with an internet check and a retry button. The ad button starts an internet
 * check and an ad request whose callbacks drive OnCallBackADS, which locks the window around the
 * ad and records the watch time. Between watches a coroutine counts down on textTimer and
 * re-enables the ad button when the cooldown ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowBuySpins : UIWindow
{
    public ButtonADSForCountebleItems buttonShowADS;
    public ButtonBuyCountebleItems[] spinsPacks;
    public Button buttonClose;
    public GameObject warningMessageObj;
    public Button buttonCkeckInternet;
    public Text textTimer;

    /// <summary>
    /// Read once in Start from UserSaves.TimePointGetOneSpin, and the countdown measures from this
    /// value.
    /// </summary>
    private long timePointLastWatchAD;

    [SerializeField]
    int countMinutesReloadAd = 15;

    /// <summary>
    /// Handle to the running countdown, so it can be stopped before another starts.
    /// </summary>
    private Coroutine timer;

    //==========================================
    protected override void Start()
    {
        base.Start();
        timePointLastWatchAD = UserSaves.instance.TimePointGetOneSpin;

        for (int i = 0; i < spinsPacks.Length; i++)
        {
            // A copy for each pass, so each lambda adds its own pack's count.
            var item = spinsPacks[i];
            spinsPacks[i].buttonBuy.onPurchaseComplete.AddListener((product) =>
            {
                UserSaves.instance.TimePointAnyPurchase = System.DateTime.Now.ToFileTime();
                UserSaves.instance.Spins += item.count;
                GPS_CloudSaver.PushGameDataToCloud();
                CallBackHideDestoyWindow();
            });
        }

        buttonClose.onClick.AddListener(() =>
        {
            CallBackHideDestoyWindow();
        });

        buttonShowADS.buttonBuy.onClick.AddListener(() =>
        {
            GeneralManager.ShowProcessingScreen();
            // Every button, close included, stays locked until the ad flow ends or the internet
            // check fails.
            SetInteractibleAll(false);
            InternetTools.CheckInternet((success) =>
            {
                if (success)
                {
                    // Each later step arrives in OnCallBackADS, and the processing screen stays up
                    // until one of its ending events.
                    MyGoogleMobileAds.instance.RequestInterstitiaAD(OnCallBackADS);
                }
                else
                {
                    GeneralManager.HideProcessingScreen();
                    SetInteractibleAll(true);
                }
            });

        });

        UpdateInteractibleButtonShowAD();

        warningMessageObj.SetActive(false);

        if (IAP_Manager.initializationComplete)
        {
            EnableUI();
        }
        else
        {
            DisableUI();
            TryEnableUI();
            buttonCkeckInternet.onClick.AddListener(() =>
            {
                buttonCkeckInternet.interactable = false;
                TryEnableUI();
            });
        }
    }
    private void TryEnableUI()
    {
        Debug.Log("TryEnableTab");
        GeneralManager.ShowProcessingScreen();
        InternetTools.CheckInternet((success) =>
        {
            if (success)
            {
                if (IAP_Manager.initializationComplete)
                {
                    warningMessageObj.SetActive(false);
                    GeneralManager.HideProcessingScreen();
                    EnableUI();
                    Debug.Log("all ready");
                }
                else
                {
                    Debug.Log("try init IAP");
                    IAP_Manager.TryInitializePurchasing((sucessInitIAP) =>
                    {
                        if (sucessInitIAP)
                        {
                            warningMessageObj.SetActive(false);
                            GeneralManager.HideProcessingScreen();
                            EnableUI();
                            Debug.Log("success init iap");
                        }
                        else
                        {
                            buttonCkeckInternet.interactable = true;
                            warningMessageObj.SetActive(true);
                            GeneralManager.HideProcessingScreen();
                            Debug.Log("fail init iap");
                        }
                    });
                    warningMessageObj.SetActive(true);
                }
            }
            else
            {
                buttonCkeckInternet.interactable = true;
                warningMessageObj.SetActive(true);
                GeneralManager.HideProcessingScreen();
                Debug.Log("failed inet");
            }
        });
    }

    private void EnableUI()
    {
        for (int i = 0; i < spinsPacks.Length; i++)
        {
            spinsPacks[i].buttonBuy.transform.parent.gameObject.SetActive(true);
        }
        // The ad button is hidden and shown along with the packs, so the ad is offered only once
        // IAP is ready.
        buttonShowADS.buttonBuy.transform.parent.gameObject.SetActive(true);
        UpdateTextOnButton();
    }

    private void DisableUI()
    {
        for (int i = 0; i < spinsPacks.Length; i++)
        {
            spinsPacks[i].buttonBuy.transform.parent.gameObject.SetActive(false);
        }
        buttonShowADS.buttonBuy.transform.parent.gameObject.SetActive(false);
    }

    private void UpdateTextOnButton()
    {
        for (int i = 0; i < spinsPacks.Length; i++)
        {
            spinsPacks[i].buttonBuy.UpdateText();
        }
    }

    private void SetTimePointLastWatchAD()
    {
        UserSaves.instance.TimePointGetOneSpin = System.DateTime.Now.ToFileTime();
        Debug.Log("set time");
    }

    private void UpdateInteractibleButtonShowAD()
    {
        // A saved time of 0 or -1 counts as never watched, so the ad button is enabled and no
        // timer starts.
        if (UserSaves.instance.TimePointGetOneSpin == -1 || UserSaves.instance.TimePointGetOneSpin == 0)
        {
            buttonShowADS.buttonBuy.interactable = true;
            return;
        }
        System.TimeSpan difference = GetTimeSpanFromLastAD();
        float totalMinutes = (float)difference.TotalMinutes;

        Debug.Log("time passed from last ad = " + totalMinutes + " minutes");

        // With a 15-minute cooldown and the last ad 6.5 minutes ago, the button is disabled, the
        // timer shows, and the countdown starts at 8:30.
        bool isReloadTimePassed = totalMinutes >= countMinutesReloadAd;
        buttonShowADS.buttonBuy.interactable = isReloadTimePassed;
        textTimer.gameObject.SetActive(!isReloadTimePassed);

        if (isReloadTimePassed)
        {
            // Stops the running countdown, and only it, so there is never more than one timer
            // coroutine and a pending close still destroys the window.
            if (timer != null) StopCoroutine(timer);
        }
        else
        {
            if (timer != null) StopCoroutine(timer);
            // Any earlier countdown is stopped first, so only one coroutine writes the timer text.
            timer = StartCoroutine(ProgrammUpdateTimer());
        }
    }

    private IEnumerator ProgrammUpdateTimer()
    {
        while (true)
        {
            System.TimeSpan timeSpanReload = new System.TimeSpan(0, countMinutesReloadAd, 0);
            System.TimeSpan timeSpanPassed = GetTimeSpanFromLastAD();
            // Remaining time is the cooldown minus the elapsed time, worked out from the clock
            // each second rather than counted down.
            System.TimeSpan remainingTime = timeSpanReload.Subtract(timeSpanPassed);

            // Fields are not zero-padded: 8 minutes 5 seconds shows as 8:5.
            textTimer.text = remainingTime.Minutes + ":" + remainingTime.Seconds;

            // WaitForSeconds uses scaled time, so the text stops updating while Time.timeScale is
            // zero.
            yield return new WaitForSeconds(1f);

            // The test uses the time measured before the wait, so the loop ends on the first tick
            // after the cooldown has passed. The refresh then enables the button and hides the
            // timer.
            if (timeSpanPassed.TotalMinutes >= countMinutesReloadAd)
            {
                UpdateInteractibleButtonShowAD();
                break;
            }
        }
    }

    private System.TimeSpan GetTimeSpanFromLastAD()
    {
        // FromFileTime converts the saved file time to local time, which matches DateTime.Now.
        System.DateTime lastWatchAdTime = System.DateTime.FromFileTime(timePointLastWatchAD);
        return System.DateTime.Now.Subtract(lastWatchAdTime);
    }

    private void SetInteractibleAll(bool active)
    {
        buttonShowADS.buttonBuy.interactable = active;
        for (int i = 0; i < spinsPacks.Length; i++)
        {
            spinsPacks[i].buttonBuy.GetComponent<Button>().interactable = active;
        }
        buttonClose.interactable = active;

        // The refresh runs after the blanket enable, so passing true never leaves the ad button
        // usable during its cooldown.
        if (active)
        {
            UpdateInteractibleButtonShowAD();
        }
    }

    private void OnCallBackADS(ADSCallBack eventType)
    {
        switch (eventType)
        {
            case ADSCallBack.Loaded:
                // The ad is shown only once loading reports success. Opened needs no action.
                MyGoogleMobileAds.instance.ShowInterstitialAD();
                break;
            case ADSCallBack.FailedToLoad:
                SetInteractibleAll(true);
                GeneralManager.HideProcessingScreen();
                break;
            case ADSCallBack.Opened:
                break;
            // Closing the ad early or leaving the app still starts the cooldown and closes the
            // window. Only Finished grants spins.
            case ADSCallBack.Closed:
                GeneralManager.HideProcessingScreen();
                SetInteractibleAll(true);
                SetTimePointLastWatchAD();
                CallBackHideDestoyWindow();
                break;
            case ADSCallBack.LeaveApp:
                GeneralManager.HideProcessingScreen();
                SetInteractibleAll(true);
                SetTimePointLastWatchAD();
                CallBackHideDestoyWindow();
                break;
            case ADSCallBack.Finished:
                GeneralManager.HideProcessingScreen();
                SetInteractibleAll(true);
                UserSaves.instance.Spins += buttonShowADS.count;
                SetTimePointLastWatchAD();
                CallBackHideDestoyWindow();
                break;
        }
    }
}
