/*
 * A tutorial click step on the play button. Start replaces the button's listeners and starts a
 * scaling animation. The click handler removes itself and starts a coroutine. The coroutine sets
 * the animation to idle, disables the button, waits half a real-time second, re-initializes the
 * play button, runs the normal play action and ends the step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Task_Click_Play : TutorialClickButton
{
    public override Button button
    {
        get { return UIMetaGame.instance.buttonPlay; }
    }

    Animator buttonScaling;
    protected override void Start()
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnClickButtonPlay);
        buttonScaling = button.GetComponent<Animator>();
        buttonScaling.enabled = true;
        buttonScaling.Play("ButtonScaing");
    }

    void OnClickButtonPlay()
    {
        button.onClick.RemoveListener(OnClickButtonPlay);
        // A coroutine is used so the idle animation can play before the scene action runs.
        StartCoroutine(ProgrammWaitAnimEnd());
    }

    IEnumerator ProgrammWaitAnimEnd()
    {
        buttonScaling.Play("ButtonIdle");
        button.interactable = false;

        // Real-time wait, so it ends even when timeScale is 0.
        yield return new WaitForSecondsRealtime(0.5f);
        buttonScaling.enabled = false;
        // ReInitButtonPlay is called before the play action, after this step had replaced the
        // button's listeners.
        UIMetaGame.instance.ReInitButtonPlay();
        UIMetaGame.instance.OnClickButtonPlay();
        CallBackAndDestroy();
    }

}
