/*
 * Shows a new-season notice for lifeTime seconds of real time with game time frozen, then calls
 * OnCompleteWork and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWindowNewSeason : UIWindow
{
    public float lifeTime = 2;

    protected override void Start()
    {
        base.Start();

        StartCoroutine(ProgramWork());
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        Time.timeScale = 0;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        Time.timeScale = 1;
    }

    IEnumerator ProgramWork()
    {
        // A realtime wait is used because a scaled wait would never finish at time scale 0.
        yield return new WaitForSecondsRealtime(lifeTime);
        if(OnCompleteWork != null) OnCompleteWork();
        Destroy(gameObject);
    }
}
