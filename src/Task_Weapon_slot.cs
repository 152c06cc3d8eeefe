using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Step that highlights the first weapon slot and completes on its click, replacing the slot's own
/// listeners.
/// </summary>
public class Task_Weapon_slot : TutorialClickButton {

	public override Button button { get { return Home.instance.firstWeaponSlot.button; } }

	
	protected override void Start() {
		base.Start();
		// Undoes the single-button lock from the base, leaving Play to be decided by owned
		// weapons.
		RestoreInteractableButtons();
		if (UserSaves.instance.CountInstancedWeapon > 0)
		{
			UIMetaGame.instance.buttonPlay.interactable = true;
			UIMetaGame.instance.textWarning.enabled = false;
		}
		else {
			UIMetaGame.instance.textWarning.enabled = true;
			UIMetaGame.instance.buttonPlay.interactable = false;
		}
		// Drops all existing listeners, including the base one, so the click runs the slot action
		// once before completion.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(OnButtonSlotClick);
	}
	void ObjectScaling() {

		Animator animator = button.GetComponentInParent<Animator>();
		animator.Play("ButtonScaling");
		}

		void OnEnable() {
		
			ObjectScaling();
		
		}
	void OnButtonSlotClick() {
		Home.instance.firstWeaponSlot.OnClick();
		CallBackAndDestroy();
	}
	protected override void OnDestroy() {
		base.OnDestroy();
		// Saves progress and re-initialises the slot because its listeners were replaced; the
		// step's own listener goes first, so a later click opens the shop once.
		UserSaves.instance.Save();
		button.onClick.RemoveListener(OnButtonSlotClick);
		Home.instance.firstWeaponSlot.Init();
	}
}
