/*
 * Tutorial step that waits until expectedSpell, Spikes by default, is among the selected spells.
 * Start subscribes to selection changes and disables every shop control, including the slot
 * buttons. When the spell is selected, the handler unsubscribes, re-enables those controls and
 * completes.
 */
using UnityEngine;
using UnityEngine.UI;
public class Task_SelectLocked_Spell : TutorialTaskBase
{
	public ID_Spell expectedSpell = ID_Spell.Spikes;
	ScrollRect scroll;
	UIWindowShop shop;
	
	protected override void Start() {
		base.Start();
		UserSaves.instance.OnChangeSelectedSpells += OnChangeSelectedSpells;
		shop = UIWindowShop.instance;
		SetInteractibleAllControlls(false);
	}
	
	
	void OnChangeSelectedSpells(ID_Spell[] spells) {
		if(System.Linq.Enumerable.Any(spells, a => a == expectedSpell)) {
			UserSaves.instance.OnChangeSelectedSpells -= OnChangeSelectedSpells;
			SetInteractibleAllControlls(true);
			CallBackAndDestroy();
		}
	}
	
	
	/// <summary>
	/// The same control set is switched both ways, so completion turns back on everything Start
	/// turned off. The ScrollRect is looked up from the spell tab content on each call.
	/// </summary>
	void SetInteractibleAllControlls(bool active) {

		for (int i = 0; i < shop.slots.slots.Length; i++) {
			shop.slots.slots[i].button.interactable = active;
		}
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
