/*
 * Offers to spend a resurrection during a countdown measured in unscaled time. A click stops the
 * countdown; with a resurrection in stock it spends one and resumes play. Otherwise it opens the
 * buy window, whose close callback resurrects if one was bought and otherwise calls
 * OnCompleteWork. When the countdown ends, the window closes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowResurrection : UIWindow
{
    public Text textCountResurrection;
    public Button buttonResurrection;
    public Text textTimer;
    public float windowLifeTime = 4;

    protected override void Start()
    {
        base.Start();
        StartCoroutine(ProgrammWork());
    }

    IEnumerator ProgrammWork()
    {
        textCountResurrection.text = UserSaves.instance.CountResurrection.ToString();
        buttonResurrection.onClick.AddListener(OnClickResurerrection);

        float timePassed = 0;
        while (timePassed < windowLifeTime)
        {
            yield return new WaitForEndOfFrame();
            // Unscaled time keeps the countdown running even when the time scale is 0.
            timePassed += Time.unscaledDeltaTime;
            // Truncation shows whole seconds left: 4 − 0.6 = 3.4 is shown as 3, and the last
            // second is shown as 0.
            textTimer.text = ((int)(windowLifeTime - timePassed)).ToString(); ;
        }
        CallBackHideDestoyWindow();
    }

    void OnClickResurerrection()
    {
        // Stops the countdown so it cannot also call CallBackHideDestoyWindow after this click.
        StopAllCoroutines();
        if(UserSaves.instance.CountResurrection > 0) 
        {
            ExecuteResurrection();
            HideAndDestoyWindow();
            Time.timeScale = 1;
        }
        else
        {
            HideAndDestoyWindow();
            UIFactory.MakeWindow(ID_Window.UIWindowBuyResurrection, OnCloseWindowBuyResurrection);
        }
    }

    void OnCloseWindowBuyResurrection()
    {
        Time.timeScale = 1;
        if (UserSaves.instance.CountResurrection > 0)
        {
            ExecuteResurrection();
        }
        else
        {
            OnCompleteWork();
        }
    }

    void ExecuteResurrection()
    {
        UIGamePlay.instance.gameObject.SetActive(true);
        UserSaves.instance.CountResurrection--;
        Home.instance.Resurrection();
    }
}
