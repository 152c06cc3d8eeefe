/*
 * Tutorial step that waits for the player to press the add button of the TNT spell in the shop.
 * Start makes sure the player can afford it and listens for that click. The click unlocks all
 * spell buttons, scrolling, tabs and close buttons, then completes the step.
 */
using UnityEngine;
using UnityEngine.UI;
public class TaskClickAddSpell : TutorialTaskBase {
	ShopWeaponItem tntSpell;
	UIWindowShop shop;
	ShopWeaponItem[] spells;
	protected override void Start() {
		base.Start();
		shop = UIWindowShop.instance;
		SpellUpgrades tnt = System.Linq.Enumerable.First(shop.spellsTap.spells, a => a.id == ID_Spell.TNT);
		// Adds the whole add price to the current balance, so the balance ends up at or above the
		// price.
		if(!tnt.priceForAdd.EnoughForPurchase) {
			UserSaves.instance.Money += tnt.priceForAdd.price;
		}
		

		spells = shop.GetComponentsInChildren<ShopWeaponItem>();		
		// The item with indexTypeItem 0 is treated as the TNT entry, and First throws if there is
		// none.
		tntSpell = System.Linq.Enumerable.First(spells, a => a.indexTypeItem == 0);
		tntSpell.buttonAdd.interactable = true;
		tntSpell.buttonAdd.onClick.AddListener(OnClick);
	}
	
	void OnClick() {
		for (int i = 0; i < spells.Length; i++) {					
			spells[i].buttonAdd.interactable = true;
			spells[i].buttonBuy.interactable = true;
		}		
		tntSpell.buttonAdd.onClick.RemoveListener(OnClick);		
		tntSpell.buttonBuy.interactable = true;

		ScrollRect scroll = shop.spellsTap.rootContent.GetComponentInParent<ScrollRect>();
		scroll.vertical = true;
		
		shop.spellsTap.toggleTap.interactable = true;
		shop.weaponTap.toggleTap.interactable = true;		
		shop.moneyTap.toggleTap.interactable = true;		
		shop.buttonClose.interactable = true;
        if (shop.alternativeButtonClose != null)
            shop.alternativeButtonClose.interactable = true;


		CallBackAndDestroy();
	}
}
