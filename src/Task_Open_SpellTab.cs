/*
 * Tutorial step that limits the shop to its spell tab and completes when that tab is switched on.
 * A coroutine waits 0.1 s, then finds the shop and disables the weapon buy buttons, the weapon and
 * money tabs and the add-money and close buttons. It then subscribes to the spell tab toggle and
 * moves the object to the shop's position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Task_Open_SpellTab : TutorialTaskBase {
	UIWindowShop shop;
	protected override void Start() {
		base.Start();
        StartCoroutine(ProgramWork());
        
    }
    IEnumerator ProgramWork() {

        yield return new WaitForSeconds(0.1f);
        shop = FindObjectOfType<UIWindowShop>();
		ShopWeaponItem[] weapons = shop.GetComponentsInChildren<ShopWeaponItem>();
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].buttonBuy.interactable = false;
        }

        if (shop.alternativeButtonClose != null)
            shop.alternativeButtonClose.interactable = false;
        shop.buttonAddMoney.interactable = false;
        shop.weaponTap.toggleTap.interactable = false;
        shop.moneyTap.toggleTap.interactable = false;
        shop.buttonClose.interactable = false;
        
		shop.spellsTap.toggleTap.onValueChanged.AddListener(OnChangeSpellTabState);
		transform.position = shop.transform.position;
	}
	void OnChangeSpellTabState(bool state) {
		if(state) {
			// The listener goes with the step, so a later switch to the tab does not call it.
			shop.spellsTap.toggleTap.onValueChanged.RemoveListener(OnChangeSpellTabState);
			CallBackAndDestroy();
		}
	}
}
