/*
 * Runs a tutorial step that teaches using the TNT spell. Start launches ProgrammWait. It pauses
 * every gun, disables the pause button, stops the spawner's coroutines, spawns the tutorial
 * zombies and records the TNT count. It then subscribes to spell-count changes, waits
 * deleyStartAnim seconds, shows the hint and freezes time. Once the TNT count falls below the
 * recorded value, ProgrammCallBack undoes each of these steps and ends the task.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Task_Apply_Spell : TutorialTaskBase {

    public float deleyStartAnim;
    public GameObject animShowHowDoIt;

    int startCountSpells;
    public GameObject prefabZombie;
    public Transform[] placeSpawnZombie;

    GunBase[] guns;

    private void Awake()
    {
        animShowHowDoIt.SetActive(false);
    }

    protected override void Start() {
        base.Start();
        StartCoroutine(ProgrammWait());
    }

    private void Instance_OnChangeCountSpells(ID_Spell id, int count) {
        // Only a drop below the starting count counts as using TNT. Gaining TNT or changing
        // another spell is ignored.
        if (id == ID_Spell.TNT && count < startCountSpells) {
            // Stopping ProgrammWait here keeps it from showing the hint and freezing time after
            // the player has already used the spell.
            StopAllCoroutines();
            StartCoroutine(ProgrammCallBack());
        }
    }

    IEnumerator ProgrammWait() {
        guns = GameObject.FindObjectsOfType<GunBase>();
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].SetShootingPaused(true);
        }
        UIGamePlay.instance.pauseButton.interactable = false;
        Spawner.instance.StopAllCoroutines();
        for (int i = 0; i < placeSpawnZombie.Length; i++)
        {
            GameObject.Instantiate(prefabZombie, placeSpawnZombie[i].position, Quaternion.identity);
        }
        // The count is read before subscribing, so the first change is compared against the real
        // starting value.
        startCountSpells = UserSaves.instance.GetCountSpells(ID_Spell.TNT);
        UserSaves.instance.OnChangeCountSpells += Instance_OnChangeCountSpells;
        // This is a scaled wait, so it must finish before timeScale is set to 0 below.
        yield return new WaitForSeconds(deleyStartAnim);
        animShowHowDoIt.SetActive(true);
        Time.timeScale = 0;
    }

    IEnumerator ProgrammCallBack() {

        // Time must run again before the scaled one-second wait below, otherwise WaitForSeconds
        // would never end.
        Time.timeScale = 1;
        UserSaves.instance.OnChangeCountSpells -= Instance_OnChangeCountSpells;
        yield return new WaitForSeconds(1f);
        UIGamePlay.instance.pauseButton.interactable = true;
        Spawner.instance.StartProgrammSpawn();
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].SetShootingPaused(false);
        }
        StopAllCoroutines();
        CallBackAndDestroy();
    }

}
