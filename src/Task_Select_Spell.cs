/*
 * Tutorial step that disables the shop's tabs, close buttons, item buttons and vertical scrolling,
 * then completes once FireJar is among the selected spells. The handler only unsubscribes and
 * completes, so these controls stay disabled after the step ends.
 */
using UnityEngine;
using UnityEngine.UI;
public class Task_Select_Spell : TutorialTaskBase {
	ScrollRect scroll;
	UIWindowShop shop;
	protected override void Start() {
		base.Start();
		UserSaves.instance.OnChangeSelectedSpells += OnChangeSelectedSpells;
		shop = UIWindowShop.instance;
		SetInteractibleAllControlls(false);
	}
	void OnChangeSelectedSpells(ID_Spell[] spells) {
		
		if(System.Linq.Enumerable.Any(spells, a => a == ID_Spell.FireJar)) {
			UserSaves.instance.OnChangeSelectedSpells -= OnChangeSelectedSpells;
			CallBackAndDestroy();
		}
	}
	
	
	
	
	/// <summary>
	/// Unlike the locked-spell step, this does not touch the slot buttons.
	/// </summary>
	void SetInteractibleAllControlls(bool active) {

		shop.weaponTap.toggleTap.interactable = active;
		shop.spellsTap.toggleTap.interactable = active;
		shop.moneyTap.toggleTap.interactable = active;
		shop.buttonClose.interactable = active;

		ShopWeaponItem[] weapons = shop.GetComponentsInChildren<ShopWeaponItem>();
		for (int i = 0; i < weapons.Length; i++) {
			weapons[i].buttonBuy.interactable = active;
			weapons[i].buttonAdd.interactable = active;
		}
		scroll = shop.spellsTap.rootContent.GetComponentInParent<ScrollRect>();
		scroll.vertical = active;
		
		if(shop.alternativeButtonClose != null)
			shop.alternativeButtonClose.interactable = active;
	}
}
