/*
 * A tutorial pause step. It ends after duration seconds, or at a mouse click once minDuration
 * seconds have passed, whichever comes first. With the defaults, duration 1 and minDuration 2, the
 * timer ends the step at 1 second, before any click is accepted. When deactiveWeapon is set, every
 * gun's manual control is turned off at start. OnDisable turns it back on for every gun, whether
 * or not it was turned off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Task_Empty : TutorialTaskBase
{
    public float minDuration = 2;
    public float duration = 1;
    float timeStartTask;
    public bool deactiveWeapon;
    protected override void Start()
    {
        base.Start();
        StartCoroutine(ProgrammWaitEndExit());
        // The start time is read in the same frame as the timer starts, so both delays count from
        // the same moment.
        timeStartTask = Time.time;
        DeactivateWeapons(deactiveWeapon);
    }
    private void OnDisable()
    {
        ActivateWeapons();
    }

    IEnumerator ProgrammWaitEndExit()
    {
        yield return new WaitForSeconds(duration);
        CallBackAndDestroy();
    }

    protected override void Update()
    {
        base.Update();
        // Clicks are ignored until minDuration seconds of scaled time have passed since Start.
        if (Time.time < timeStartTask + minDuration)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            // The timer coroutine is stopped so it cannot call CallBackAndDestroy a second time.
            StopAllCoroutines();
            CallBackAndDestroy();
        }
    }
    private void DeactivateWeapons(bool state)
    {
        if (state)
        {
            var weapons = FindObjectsOfType<GunBase>();
            for (int i = 0; i < weapons.Length; i++)
            {
                weapons[i].manualControlDisable = true;
            }

        }
    }
    private void ActivateWeapons()
    {
        var weapons = FindObjectsOfType<GunBase>();
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].manualControlDisable = false;
        }
    }
}
