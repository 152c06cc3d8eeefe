/*
 * Tutorial step that pulses the buy button of the weapon item whose icon sprite is named
 * SubmichineGun. The pulse stops when a tutorial weapon purchase is reported. Setup runs in Start
 * if the shop's close button exists; otherwise Update retries every frame until it does, and
 * objectFound keeps setup to one run. CallBackOnStart reports completion at once but leaves the
 * object alive.
 */
using UnityEngine;
using UnityEngine.UI;
public class Task_Wait_Buy_Weapon2 : TutorialTaskBase {
	bool objectFound;
	Animator buttonScaling;
	protected override void Start() {
		if (UIWindowShop.instance.buttonClose != null) {
			base.Start();
			UserSaves.instance.OnBuyWeaponTutorial += OnBuyWeapon;
			FindButtonForScaling();
			objectFound = true;
			CallBackOnStart();
		}
		
	}

	protected override void Update() {
		
		if (UIWindowShop.instance.buttonClose != null) {
			if (!objectFound) {
				base.Start();
				UserSaves.instance.OnBuyWeaponTutorial += OnBuyWeapon;
				FindButtonForScaling();
				objectFound = true;
				CallBackOnStart();
			}
		}
	}
	
	protected override void OnDestroy() {
		base.OnDestroy();
        UserSaves.instance.OnBuyWeaponTutorial -= OnBuyWeapon;
		
		UIWindowShop.instance.buttonClose.interactable = true;
	}

	void FindButtonForScaling() {
		ShopWeaponItem[] weaponItems = GameObject.FindObjectsOfType<ShopWeaponItem>();
		for (int i = 0; i < weaponItems.Length; i++) {
			if (weaponItems[i].imageIcon.sprite.name == "SubmichineGun") {
				buttonScaling = weaponItems[i].animatorBuyWeapon;
				buttonScaling.enabled = true;
				buttonScaling.Play("ButtonScaling");
			}
		}
	}
	void OnBuyWeapon() {
		//stopAnimation
		if (buttonScaling != null)
		{
			buttonScaling.Play("ButtonIdle");
		}
	}
}
