/*
 * Weapon tab of the shop, limited to the weapons allowed in the current weapon slot. Init filters
 * the weapons by the slot's list and then orders them by weaponsOrder. The card count is the
 * smaller of the filtered count and the saved number of weapon types. On enable, the slot panel
 * opens only when a slot has been chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

[Serializable]
public class TapWeapon : TapItems
{
	public ID_Weapon[] weaponsOrder;
	public WeaponUpgrades[] weapons;
	ShopItemUpgrades[] items;

	protected override void OnEnable()
	{
		base.OnEnable();
		ShowAdditionalWindow();
	}

	public override int countItems
	{
		get
		{
			if (SeparateWeapons(weapons).Length < UserSaves.instance.CountWeaponTypes)
			{
				return SeparateWeapons(weapons).Length;
			}else
				return UserSaves.instance.CountWeaponTypes;
		}
	}
	public override ShopItemUpgrades[] Items
	{
		get { return items; }
	}

	public override void Init(UIWindowShop _manager)
	{
		items = weapons.Cast<ShopItemUpgrades>().ToArray();
		// After filtering, sorting drops any weapon whose id is missing from weaponsOrder.
		items = SeparateWeapons(weapons).Cast<ShopItemUpgrades>().ToArray();
		items = SortWeapons(items).ToArray();
		base.Init(_manager);
	}
	protected override bool ContinsInGradeShop(int indexGrade, int typeObject)
	{
		return manager.unlockedContentByGradeShop[indexGrade].ContainsWeapon(typeObject);
	}
	protected override int GetContentGrade(int id)
	{
		return UserSaves.instance.GetWeaponUpgrade((ID_Weapon)id);
	}

	public void ShowAdditionalWindow()
	{
		if (UIWindowShop.instance.currentWeaponSlot == null)
		{
			SetActiveAdditionalWindows(false);
			Debug.Log("слот с текущим оружиемне не передан");
		}
		else
		{
			 
			UIWindowShop.instance.MoveToCam(2.25f);
			SetActiveAdditionalWindows(true);
			Debug.Log(UIWindowShop.instance.currentWeaponSlot);
			
		}
	}

	/// <summary>
	/// With a slot chosen, the result follows the slot's weapon order and adds a copy for each
	/// match. Without a slot, the input array is returned unchanged.
	/// </summary>
	WeaponUpgrades[] SeparateWeapons(WeaponUpgrades[] allWeapons)
	{
		if (UIWindowShop.instance.currentWeaponSlot != null)
		{
			List<WeaponUpgrades> tempList = new List<WeaponUpgrades>();
			foreach (var item in UIWindowShop.instance.currentWeaponSlot.weapons)
			{
				for (int i = 0; i < allWeapons.Length; i++)
				{
					if ((int)item == allWeapons[i].id)
					{
						tempList.Add(allWeapons[i]);
					}
				}
			}
			allWeapons = tempList.ToArray();
		}
		return allWeapons;
	}

	/// <summary>
	/// Output follows weaponsOrder; an id listed twice there yields two entries.
	/// </summary>
	List<ShopItemUpgrades> SortWeapons(ShopItemUpgrades[] unsortedWeapons)
	{
		List<ShopItemUpgrades> sortedWeapons = new List<ShopItemUpgrades>();
		for (int j = 0; j < weaponsOrder.Length; j++)
		{
			for (int i = 0; i < unsortedWeapons.Length; i++)
			{
				if (weaponsOrder[j] == (ID_Weapon)unsortedWeapons[i].id)
				{
					sortedWeapons.Add(unsortedWeapons[i]);
					Debug.Log((ID_Weapon)unsortedWeapons[i].id);
				}
			}
		}

		return sortedWeapons;
	}


}
