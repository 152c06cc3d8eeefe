/*
 * Runs the tutorial as an ordered list of steps whose completion is stored by id. The coroutine
 * resumes from the main step at or before the first unfinished step and resets every step from
 * there. For each step it waits frame by frame until the level and game state match, spawns the
 * task prefab and shows its message in a shared talk window. A saved flag marks the whole tutorial
 * done at the end or on quit.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
public class TutorialManager : MonoBehaviour {	
	public TutorialStep[] steps;
	static UserSaves userSaves { get { return UserSaves.instance; } }
	UIWindowGirlTalk windowGirlTalk;
	void Start() {
		if(!userSaves.GetAbstractStringState("AllTutorialsCompleted")) {
			StartCoroutine(ProgrammTutorial());
		} else {
			Destroy(this.gameObject);
		}		
	}
	void OnApplicationQuit() {
		SetAllTuturialsAsCompleted();
	}
	IEnumerator ProgrammTutorial() {
		int indexCurrentStep = -1;
		for (int i = 0; i < steps.Length; i++) {
			if(!steps[i].isCompleted) {
				indexCurrentStep = i;
				break;
			}
		}
		// Example: steps 0 to 5, with 0 and 3 as main steps and 0 to 3 done. The first unfinished
		// step is 4, the backward search finds main step 3, and steps 3 to 5 are reset and
		// replayed. With no main step found, replay starts at 0.
		if(indexCurrentStep != -1 ) {			
			int indexCurrentMainStep = 0;
			for (int i = indexCurrentStep; i >= 0; i--) {
				if(steps[i].isMainStep) {
					indexCurrentMainStep = i;
					break;
				}
			}
			for (int i = indexCurrentMainStep; i < steps.Length; i++) {
				userSaves.SetTutorialAsNotCompleted(steps[i].id);
			}

		for (int i = indexCurrentMainStep; i < steps.Length; i++) {
			TutorialStep step = steps[i];
			if(windowGirlTalk != null) {
				// The previous window is closed when the new step has no message or targets a
				// level other than the selected one.
				if(step.message == string.Empty || step.targetLevel != userSaves.IndexSelectedLevel) {
					Destroy(windowGirlTalk.gameObject);
				}
			}
			// InstanceTask sets the wait flag on this local copy, which keeps ReadyForStart false,
			// so one task is spawned. The loop ends when the task's callback stores completion for
			// the id.
			while(!step.isCompleted) {
				if(step.ReadyForStart) {
					step.InstanceTask();
					if(step.message != string.Empty) {
						if(windowGirlTalk == null) {
							var windowObject = UIFactory.MakeWindow(ID_Window.UIWindowGirlTalk);
							windowGirlTalk = windowObject.GetComponent<UIWindowGirlTalk>();
						} else {
							windowGirlTalk.MoveToCam();
						}					
						windowGirlTalk.SetText(LocalizationFacade.GetTextById(step.messageTranslatableId)) ;			
					}
				}
				yield return new WaitForEndOfFrame();
			}
		}
		if(windowGirlTalk != null) {
			Destroy(windowGirlTalk.gameObject);
		}
		Debug.Log("All tutorials was completed");
		userSaves.SetAbstractStringState(true, "AllTutorialsCompleted");
        Resources.UnloadUnusedAssets();
    } else {
			// Every step was already completed, so nothing runs and the manager removes itself
			// without setting the flag.
			Destroy(this.gameObject);
		}
	}
	[ContextMenu("SetIdSByIndex")]
	void SetIdSByIndex() {
		for (int i = 0; i < steps.Length; i++) {
			steps[i].id = i;
		}
	}
	[ContextMenu("Complete All tutorials")]
	void SetAllTuturialsAsCompleted() {
		for (int i = 0; i < steps.Length; i++) {
			if(!userSaves.IsTutorialCompleted(steps[i].id)) {
				userSaves.SetTutorialAsCompleted(steps[i].id);
			}
            if (userSaves.GetSpellUpgrade(ID_Spell.TNT) == -1) {
                userSaves.UpgradeSpell(ID_Spell.TNT);
                userSaves.AddCountSpell(ID_Spell.TNT, 5);
            }
            if (userSaves.GetSpellUpgrade(ID_Spell.FireJar) == -1)
            {
                userSaves.UpgradeSpell(ID_Spell.FireJar);
            }
        }
		if(!userSaves.GetAbstractStringState("AllTutorialsCompleted")) {
			userSaves.SetAbstractStringState(true, "AllTutorialsCompleted");
		}
		Debug.Log("Все шаги обучения помечены как пройденные так как игрок свернул игру");
		
	}	
}
[System.Serializable]
public struct TutorialStep {
	public string message;
	public string messageTranslatableId;
	public GameObject prefabTask { get { return Resources.Load<GameObject>(pathToPrefabOfTask); } }
	public string pathToPrefabOfTask;
	public int id;
    public int targetLevel;
    public bool showInGamePlay;
    public bool isMainStep;
	
	public bool isCompleted { get { return userSaves.IsTutorialCompleted(id); } }
	public bool ReadyForStart { get { return targetLevel == userSaves.IndexSelectedLevel && !isWaitCompleteTask && isTargetGameState; } }
	/// <summary>
	/// Gameplay steps need a running game that is neither meta nor starting. All other steps need
	/// the meta game.
	/// </summary>
	bool isTargetGameState { get { return showInGamePlay ? !gamePlayManager.IsMetaGame && !gamePlayManager.IsStartingGame : gamePlayManager.IsMetaGame; } }
	bool isWaitCompleteTask;
	public void InstanceTask() {
		isWaitCompleteTask = true;
		GameObject task = GameObject.Instantiate(prefabTask) ;
		TutorialTaskBase taskBase = task.GetComponent<TutorialTaskBase>();
		taskBase.OnCallBack += OnTaskCompleted;
	}
	void OnTaskCompleted() {
		userSaves.SetTutorialAsCompleted(id);
		isWaitCompleteTask = false;
	}
	static UserSaves userSaves { get { return UserSaves.instance; } }
	static GamePlayManager gamePlayManager { get { return GamePlayManager.instance; } }
}
