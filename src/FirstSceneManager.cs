/*
 * Runs the startup chain after a delay: an internet check, then sign-in, then a cloud save pull on
 * a first run, and finally the gameplay scene. Every branch ends in LoadGamePlayScene. A failed
 * check or sign-in shows an OK dialog whose confirm and cancel both continue to the scene, so a
 * failure only delays the load.
 */
using System.Collections;
using UnityEngine;

public class FirstSceneManager : MonoBehaviour
{
    public float deley = 2f;

    [SerializeField]
    private string m_FailToConnectToGooglePlay = "google_play_connection_error";

    [SerializeField]
    private string m_FailToConnectToAppStore = "app_store_connection_error";

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(deley);
        InternetTools.CheckInternet(OnCompleteCheckInternet);
    }

    private void OnCompleteCheckInternet(bool success)
    {
        if(success)
        {
            GPS_Manager.InitAndSignIn(OnCompleteSingIn);
        }
        else
        {
            ShowGooglePlayConnectionErrorWindow();
        }
    }

    void OnCompleteSingIn(bool success)
    {
        if (success)
        {
            if(!GPS_CloudSaver.IsFirstRunPulledSaveFromCloud)
            {
                // Subscribed before the pull so the result is not missed; the handler unsubscribes
                // itself, so it runs once.
                GPS_CloudSaver.OnDataLoadedFromCloud += GPS_CloudSaver_OnDataLoadedFromCloud;
                GPS_CloudSaver.PullGameDataFromCloud();
            }
            else
            {
                LoadGamePlayScene();
            }
        }
        else
        {
            ShowGooglePlayConnectionErrorWindow();
        }
    }

    private void GPS_CloudSaver_OnDataLoadedFromCloud(bool success)
    {
        if(success)
        {
            // Only a successful pull marks the first run as done, so after a failure the next
            // sign-in through here pulls again.
            GPS_CloudSaver.IsFirstRunPulledSaveFromCloud = true;
        }

        GPS_CloudSaver.OnDataLoadedFromCloud -= GPS_CloudSaver_OnDataLoadedFromCloud;

        LoadGamePlayScene();
    }

    void ShowGooglePlayConnectionErrorWindow()
    {
        string defaultMessage = string.Empty;

        defaultMessage = LocalizationFacade.GetTextById(m_FailToConnectToGooglePlay);

        var popUp = UIFactory.MakeWindow<UIWindowConfirm>(ID_Window.UIWindowDialogOK, () => 
        {
            LoadGamePlayScene();
        });

        // An empty lookup leaves the dialog's own text in place.
        if (!string.IsNullOrEmpty(defaultMessage))
        {
            popUp.textMessage.text = defaultMessage;
        }

        popUp.OnClickNot += () =>
        {
            LoadGamePlayScene();
        };
    }

    static void LoadGamePlayScene()
    {
        GeneralManager.LoadGamePlay();
    }
}
