/*
 * Tutorial step in gameplay where the player must kill a bonus clown that drops TNT. Start grants
 * TNT and FireJar upgrades if they are missing, stops regular spawning, spawns the clown with the
 * arrow attached and subscribes to spell count changes. After deleyToPause seconds the clown
 * freezes and pause is locked. Once TNT reaches five, spawning and pause return and the step
 * completes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Task_Kill_Clown : TutorialTaskBase {
	public GameObject prefabClown;
	GameObject instanceClown;
	public Transform placeSpawn;
	public GameObject AnimArrow;
	
	Zombie_Bonus clown;
	public float deleyToPause = 3;
    void Awake()
    {
        // The arrow stays hidden until the clown has stopped.
        AnimArrow.gameObject.SetActive(false);
    }
    protected override void Start () {
		base.Start();
        if(UserSaves.instance.GetSpellUpgrade(ID_Spell.TNT) == -1) {
            UserSaves.instance.UpgradeSpell(ID_Spell.TNT);
        }
        if (UserSaves.instance.GetSpellUpgrade(ID_Spell.FireJar) == -1)
        {
            UserSaves.instance.UpgradeSpell(ID_Spell.FireJar);
        }
        Spawner.instance.StopAllCoroutines();
		instanceClown = Instantiate(prefabClown, placeSpawn.position, Quaternion.identity);
		clown = instanceClown.GetComponent<Zombie_Bonus>();

		AnimArrow.transform.parent = clown.transform;
		AnimArrow.transform.localPosition = Vector3.zero;

		// Reuses the first award entry, so awards must hold at least one. A chance of 100 with a
		// minimum and maximum of 5 means the drop is always exactly five TNT.
		Zombie_Bonus.AwardConfig awardConfig = clown.awards[0];
		awardConfig.chance = 100;
		awardConfig.type = ID_Award.SpellCount;
		awardConfig.idSpell = ID_Spell.TNT;
		awardConfig.minCount = 5;
		awardConfig.maxCount = 5;
		clown.awards = new Zombie_Bonus.AwardConfig[] {awardConfig};

		UserSaves.instance.OnChangeCountSpells += OnChangeCountSpells;
        StartCoroutine(ProgrammWaitClown());
    }
	IEnumerator ProgrammWaitClown() {
        
        yield return new WaitForSeconds(deleyToPause);
		if( clown != null)
			clown.speed = 0f;
		if (clown != null)
			clown.StopAllCoroutines();
		if (AnimArrow != null)
			AnimArrow.gameObject.SetActive(true);
		UIGamePlay.instance.pauseButton.interactable = false;
		// The loop only keeps the coroutine alive until the clown object is gone.
		while (instanceClown != null) {
			yield return new WaitForSeconds( 0.1f);
			continue;
		}
	}
	void OnChangeCountSpells(ID_Spell id, int count) {
		// Listens until the 5 TNT arrive; changes of other spells and smaller TNT counts are
		// ignored.
		if(id == ID_Spell.TNT) {
        if(count > 4){
				UserSaves.instance.OnChangeCountSpells -= OnChangeCountSpells;
				UIGamePlay.instance.pauseButton.interactable = true;
				Spawner.instance.StartProgrammSpawn();
				StopAllCoroutines();
				CallBackAndDestroy();
			}
        }
		
	}
}
