/*
 * Base for tutorial tasks. CallBackAndDestroy raises OnCallBack for the step that spawned the
 * task, then destroys the object. Start can move the object's x to the camera, and with
 * useDisableAllButtons it disables the shared button set that OnDestroy re-enables.
 * SetInteractableButtons is the single switch for that set.
 */
using UnityEngine;
using System;

public abstract class TutorialTaskBase : MonoBehaviour {	
	public bool moveToShopPos;
	public bool useDisableAllButtons;
	public event Action OnCallBack;
	protected virtual void CallBackAndDestroy() {
		if(OnCallBack != null) {
			OnCallBack();
		}
		Destroy(this.gameObject);		
	}
	/// <summary>
	/// Raises the callback without destroying the object, so the task can report completion and
	/// keep running.
	/// </summary>
	protected virtual void CallBackOnStart() {
		if(OnCallBack != null) {
			OnCallBack();
		}				
	}
	protected virtual void Start() {
        Debug.Log(this.gameObject.name);
        if (moveToShopPos) {
			Vector3 pos = transform.position;
			pos.x = CameraController.instance.cameraPosition.x;
			transform.position = pos;
		}
		if(useDisableAllButtons) {
			SetInteractableButtons(false);
		}
	}
	
	protected virtual void OnDestroy() {
		if(useDisableAllButtons) {
			SetInteractableButtons(true);
		}
	}
	
	protected virtual void Update() {
		
	}
	/// <summary>
	/// Each group is touched only when its holder instance exists. When UIMetaGame.instance exists,
	/// Shop, FactoryUI, UIWall and UIHome instances are required as well.
	/// </summary>
	protected void SetInteractableButtons(bool state) {
		if(UIMetaGame.instance != null) {			
			UIMetaGame.instance.buttonToCasinoInteractible = state;
			UIMetaGame.instance.buttonSetting.interactable = state;
			UIMetaGame.instance.buttonPlay.interactable = state;
			UIMetaGame.instance.buttonMap.interactable = state;
			UIMetaGame.instance.buttonShop.interactable = state;
			UIMetaGame.instance.buttonAddCoins.interactable = state;
			UIMetaGame.instance.buttonAddResurrection.interactable = state;
			Shop.instance.buttonShop.interactable = state;
			FactoryUI.instance.buttonBuyBox.interactable = state;
			FactoryUI.instance.buttonSellBottels.interactable = state;
			FactoryUI.instance.buttonUpgrade.interactable = state;
			UIWall.instance.buttonUpgrade.interactable = state;
			UIHome.instance.buttonUpgrade.interactable = state;
			Shop.instance.buttonUpgrade.interactable = state;
		}
		if(Home.instance != null) {
			Home.instance.secondWeaponSlot.button.interactable = state;
			Home.instance.firstWeaponSlot.button.interactable = state;
		}
		if(UIWindowCasino.instance != null) {
			UIWindowCasino.instance.SetInteractibleButtons(state);
		}
	}
}
