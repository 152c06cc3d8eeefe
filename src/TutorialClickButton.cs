/*
 * Base for steps that wait on a single button. Start leaves only that button interactable within
 * the shared set and listens for its click. A click, or maxLifeTime seconds when that is positive,
 * restores all buttons, removes the listener and completes the step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public abstract class TutorialClickButton : TutorialTaskBase {
	public float maxLifeTime;
	public abstract Button button { get; }
	
	protected override void Start() {
		base.Start();
		button.onClick.AddListener(OnClickToButton);
		StayInteractableOneButton(button);
		if(maxLifeTime > 0) {
			StartCoroutine(ProgrammWaitEnd());	
		}
	}
	protected override void CallBackAndDestroy() {
		RestoreInteractableButtons();
		button.onClick.RemoveListener( OnClickToButton);
		
		base.CallBackAndDestroy();
	}
	protected virtual void OnClickToButton() {
		CallBackAndDestroy();
	}
	protected void StayInteractableOneButton(Button buttonForEnable) {
		SetInteractableButtons(false);
		buttonForEnable.interactable = true;
	}
	protected void RestoreInteractableButtons() {
		SetInteractableButtons(true);
	}	
	IEnumerator ProgrammWaitEnd() {
		yield return new WaitForSeconds(maxLifeTime);
		CallBackAndDestroy();
	}
}
