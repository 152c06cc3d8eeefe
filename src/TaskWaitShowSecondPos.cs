/*
 * Tutorial step that pulses the second weapon slot button and finishes through the base click
 * handling or when the wait flag is switched off.
 */
using UnityEngine;
public class TaskWaitShowSecondPos : TutorialClickButton {
	public override UnityEngine.UI.Button button { get { return Home.instance.secondWeaponSlot.button; } }
	Animator buttonScaling;
	bool isWaitCloseWindowChooseWeapon;

	protected override void Start() {
		base.Start();

		buttonScaling = button.GetComponentInParent<Animator>();
		buttonScaling.enabled = true;
		buttonScaling.Play("ButtonScaling");
		RestoreInteractableButtons();
	}
	void OnClickToSecondSlot() {
		buttonScaling.Play("ButtonIdle");
		CallBackAndDestroy();

	}
	public bool IsWaitCloseWindowChooseWeapon {
		get { return isWaitCloseWindowChooseWeapon; }
		// Acts only when the value changes. True stops coroutines, including the base lifetime
		// timer, and a later false completes the step.
		set {
			if(isWaitCloseWindowChooseWeapon != value) {
				if(value) {
					StopAllCoroutines();
				} else {
					CallBackAndDestroy();
				}
				isWaitCloseWindowChooseWeapon = value;
			}	
		}	
	}	
}
