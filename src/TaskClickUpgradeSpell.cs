/*
 * Tutorial step that waits for a press on the TNT spell's buy (upgrade) button. Start finds the
 * shop, adds money if it cannot cover the current upgrade price, and listens for the click. The
 * click re-enables the spell buttons, scrolling, the weapon and money tabs and the close button,
 * then completes.
 */
using UnityEngine;
using UnityEngine.UI;
public class TaskClickUpgradeSpell : TutorialTaskBase {
	ShopWeaponItem tntSpell;
	UIWindowShop shop;
	ShopWeaponItem[] spells;
	protected override void Start() {
		base.Start();

		shop = FindObjectOfType<UIWindowShop>();
		spells = shop.GetComponentsInChildren<ShopWeaponItem>();


		tntSpell = System.Linq.Enumerable.First(spells, a => a.indexTypeItem == 0);
		
		SpellUpgrades tnt = System.Linq.Enumerable.First(shop.spellsTap.spells, a => a.id == ID_Spell.TNT);
		// Uses the same top-up rule as the add step, based on the current upgrade's price.
		if (!tnt.currentUpgrade.price.EnoughForPurchase) {
			UserSaves.instance.Money += tnt.currentUpgrade.price.price;
		}

		tntSpell.buttonBuy.interactable = true;
		tntSpell.buttonBuy.onClick.AddListener(OnClick);
	}
	
	void OnClick() {
		for (int i = 0; i < spells.Length; i++) {
			spells[i].buttonAdd.interactable = true;
			spells[i].buttonBuy.interactable = true;
		}
		tntSpell.buttonBuy.onClick.RemoveListener(OnClick);

		ScrollRect scroll = shop.spellsTap.rootContent.GetComponentInParent<ScrollRect>();
		scroll.vertical = true;

		shop.weaponTap.toggleTap.interactable = true;
		shop.moneyTap.toggleTap.interactable = true;
		shop.buttonClose.interactable = true;			
		CallBackAndDestroy();
	}
}
