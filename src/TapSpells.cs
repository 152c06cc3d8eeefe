/*
 * Spell tab of the shop. Init turns the serialized spells into the base item array, and the card
 * count comes from the saved number of spell types. After the base draws a card, this class adds
 * the held count, an "add one" purchase once the spell is unlocked, and a button that sends the
 * spell to the battle slots while any are held.
 */
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

[Serializable]
public class TapSpells : TapItems
{
	public SpellUpgrades[] spells;
	ShopItemUpgrades[] items;

	protected override void OnEnable()
	{
		base.OnEnable();
		SetActiveAdditionalWindows(true);
	}

	public override int countItems
	{
		get
		{
			return UserSaves.instance.CountSpellTypes;
			 
		}
	}
	public override ShopItemUpgrades[] Items
	{
		get { return items; }
	}

	public override void Init(UIWindowShop _manager)
	{
		items = spells.Cast<ShopItemUpgrades>().ToArray();
		base.Init(_manager);
	}

	protected override void UpdateItemState(ShopWeaponItem item, ShopItemUpgrades data)
	{
		base.UpdateItemState(item, data);

		// The add button exists only for unlocked spells, since grade -1 means locked.
		item.buttonAdd.gameObject.SetActive(!(data.indexCurrentUpgrade == -1));

		 var spell = data as SpellUpgrades;

		// Holding spells resets the icon colors to white, overriding any disabled colors set by
		// the base method.
		if (spell.countSpells > 0)
		{
			item.imageIcon.color = Color.white;
			item.imageBGIcon.color = Color.white;
			item.buttonGetSpellInBatte.gameObject.SetActive(true);
			item.buttonGetSpellInBatte.onClick.RemoveAllListeners();
			item.buttonGetSpellInBatte.onClick.AddListener(
				() =>
				{

					UIWindowShop.instance.slots.ReceivedDropButtonSpell(spell.type);
					 

				});
		}
		else
		{
			item.buttonGetSpellInBatte.gameObject.SetActive(false);
		}
		item.isLocked = (data.indexCurrentUpgrade == -1);
		// The count text shows when the spell is unlocked or when some are held.
		item.textCountSpells.enabled = (data.indexCurrentUpgrade != -1 || spell.countSpells > 0);
		item.SetCountItems(spell.countSpells);
		
		if (data.indexCurrentUpgrade != -1)
		{
		 
			item.textPriceForAdd.text = (spell.priceForAdd.price + string.Empty);
			item.buttonAdd.onClick.RemoveAllListeners();
			item.buttonAdd.onClick.AddListener(
				() =>
				{

					// Add click: pays priceForAdd, adds one spell to the saves and redraws this
					// card; without enough money the shop switches to tab 2.
					if (spell.priceForAdd.EnoughForPurchase)
					{


						spell.priceForAdd.TakePaid();
						UserSaves.instance.AddCountSpell(spell.type, 1);
 

						UpdateItemState(item, data);
					}
					else
					{
						UIWindowShop.instance.SelectTab(2);
						Debug.Log("not enough money for purchase");
					}
				}
			);



		}
	}

	protected override bool ContinsInGradeShop(int indexGrade, int typeObject)
	{
		return manager.unlockedContentByGradeShop[indexGrade].ContainsSpell(typeObject);
	}

	protected override int GetContentGrade(int id)
	{
		return UserSaves.instance.GetSpellUpgrade((ID_Spell)id);
	}
}
