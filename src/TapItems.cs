/*
 * Builds and refreshes the shop cards for weapons and spells, plus the side panel for the weapon
 * slot being equipped. Subclasses supply the item array, the card count, the saved grade lookup
 * and the grade-shop membership test. Init first links each upgrade step to the bar values of the
 * step before it. InstantiateContentTap then makes one card per item and stores a priority sort,
 * and UpdateUI or a button click redraws the cards through UpdateItemState. A saved grade of -1
 * marks content that is not yet unlocked, and grades from 0 up mark owned content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

[Serializable]
public abstract class TapItems : ShopTap
{
	

	public Color colorDisabledBGItem = Color.white;
	public Color colorDisabledBGIcon = Color.white;
	public Color colorDisabledIcon = Color.white;
	public Color colorLockedWeapon = Color.white;
	public Color colorUnLockedWeapon = Color.white;
	public Color colorUpgradedWeapon = Color.white;
	public Color colorLockedInShopWeapon = Color.white;
	public Color colorCanOpenItem = Color.white;
	public Color colorNormalSmallIcons = Color.white;
	public Color colorLockedSmallIcons = Color.white;
	/// <summary>
	/// Item data in display order; UpdateUI reads it by card position, so it must stay aligned with
	/// the card list.
	/// </summary>
	public abstract ShopItemUpgrades[] Items { get;  }
	/// <summary>
	/// Number of cards to instantiate; it may be larger than Items.Length, and cards past the end
	/// of Items are skipped.
	/// </summary>
	public abstract int countItems { get;  }
	/// <summary>
	/// Tells whether content idContent belongs to the grade-shop entry at indexGrade.
	/// </summary>
	protected abstract bool ContinsInGradeShop(int indexGrade, int idContent);
	/// <summary>
	/// Saved upgrade grade for content id, where -1 means locked.
	/// </summary>
	protected abstract int GetContentGrade(int id);

	public override void Init(UIWindowShop _manager)
	{
		// For every upgrade k from 1 up, the "previous" bar values are copied from step k-1, so a
		// card can show the gain from the last upgrade. With damage fills 0.2, 0.5 and 0.8, step 1
		// gets previous 0.2 and step 2 gets previous 0.5. Step 0 keeps its own values.
		for (int itemIndex = 0; itemIndex < Items.Length; itemIndex++)
		{
			for (int upgradeIndex = 1; upgradeIndex < Items[itemIndex].upgrades.Length; upgradeIndex++)
			{
				Items[itemIndex].upgrades[upgradeIndex].previousFillAmountDamageBar = Items[itemIndex].upgrades[upgradeIndex - 1].fillAmountDamageBar;
				Items[itemIndex].upgrades[upgradeIndex].previousFillAmountRadiusBar = Items[itemIndex].upgrades[upgradeIndex - 1].fillAmountRadiusBar;
			}
		}
		base.Init(_manager);
	}

	protected override List<GameObject> InstantiateContentTap()
	{
		List<GameObject> instancesTap = new List<GameObject>();

		List<ShopWeaponItem> createdItems = new List<ShopWeaponItem>();

		for (int itemIndex = 0; itemIndex < countItems; itemIndex++)
		{
			// A card is instantiated for every index below countItems, but only cards with a
			// matching entry in Items are drawn and returned; any extra card stays under
			// rootContent without data.
			GameObject newItemView = Instantiate(prefabItem, rootContent);

			newItemView.transform.localScale = new Vector3(1, 1, 1);
			ShopWeaponItem shopWeaponItem = newItemView.GetComponent<ShopWeaponItem>();

			if (Items.Length > itemIndex)
			{
				ShopItemUpgrades item = Items[itemIndex];
				UpdateItemState(shopWeaponItem, item);
				 
				instancesTap.Add(newItemView);
				createdItems.Add(shopWeaponItem);
			}
		}
		// The stored sort orders cards by ascending priority and moves each to that sibling index.
		// OrderBy is stable, so cards with equal priority keep their creation order.
		actionSort =
			() =>
			{
				createdItems = createdItems.OrderBy(a => (a.priority)).ToList();
				for (var itemIndex = 0; itemIndex < createdItems.Count; itemIndex++)
				{
					createdItems[itemIndex].transform.SetSiblingIndex(itemIndex);
				}
			};
		Debug.Log(instancesTap.Count);
		return instancesTap;
		 
	}

	public override void UpdateUI()
	{
		// Relies on listItems holding the cards in the same order as Items, as
		// InstantiateContentTap returns them.
		for (int instanceIndex = 0; instanceIndex < listItems.Count; instanceIndex++)
		{
			ShopWeaponItem itemView = listItems[instanceIndex].GetComponent<ShopWeaponItem>();
			ShopItemUpgrades item = Items[instanceIndex];
			UpdateItemState(itemView, item);

		}
	}

	 /// <summary>
	 /// Redraws one card and, when it shows the weapon in the current slot, the slot panel. Cards
	 /// with barNextRadius set take the weapon path; cards without it take the spell path, which
	 /// reads data as SpellUpgrades. Button handlers are cleared before each new listener is added,
	 /// so repeated redraws leave one handler per button. Purchase and unlock handlers call back
	 /// into this method or into UpdateUI to show the new state.
	 /// </summary>
	 protected virtual void UpdateItemState(ShopWeaponItem item, ShopItemUpgrades data)
	{
	 
		// The first additional window is taken as the slot panel for the weapon being equipped.
		var uiCurrentSlot = additionalWindows[0].GetComponent<ActiveWeaponSlot>();
		HomeWeaponSlot currentSlot = UIWindowShop.instance.currentWeaponSlot;
		// Equip wiring needs a getWeapon button and a chosen slot to equip into; the weapon tab's
		// slot panel being active without a slot is not enough.
		bool checkOkInstance = currentSlot != null && item.buttonGetWeapon != null;

		if (checkOkInstance)
		{
			item.buttonGetWeapon.onClick.RemoveAllListeners();
			// Equip click: takes the old weapon off the panel, places this weapon in the slot,
			// saves it under the slot id, then enables Play only while at least one weapon is
			// placed and shows the warning otherwise, before redrawing every card.
			item.buttonGetWeapon.onClick.AddListener(() => {
				
				uiCurrentSlot.TakeOffWeapon();
				 
				UIWindowShop.instance.currentWeaponSlot.InstanceWeaponInSlot((ID_Weapon)data.id);
				 
				UserSaves.instance.AddInstancedWeapon((ID_Weapon)data.id, currentSlot.id);

				UpdateItemState(item, data);
				if (UserSaves.instance.CountInstancedWeapon>0)
				{
					UIMetaGame.instance.buttonPlay.interactable = true;
					UIMetaGame.instance.textWarning.enabled = false;
				}
				else
				{
					UIMetaGame.instance.textWarning.enabled = true;
				}
				UpdateUI();
			});
		}
		else if (currentSlot == null && item.barNextRadius!=null)
		{
		 
			item.buttonGetWeapon.gameObject.SetActive(false);
		}

		// Only the card whose id matches the weapon already in the slot fills the slot panel.
		if (UIWindowShop.instance.currentWeaponSlot != null && (int)currentSlot.instancedWeaponID == data.id && checkOkInstance)
		{
			Debug.Log("Сколько раз совпало");
			uiCurrentSlot.ShowUISlot();
			 
			uiCurrentSlot.nameSlot.text = LocalizationFacade.GetTextById(currentSlot.id + string.Empty);
			if (currentSlot.isContainsWeapon)
			{

				item.buttonGetWeapon.interactable = false;
				uiCurrentSlot.barGrade.SetCountEnabledTiles(data.indexCurrentUpgrade);
				uiCurrentSlot.nameWeapon.GetComponent<TranslatableUIText>().id = currentSlot.instancedWeaponID + string.Empty;
				uiCurrentSlot.nameWeapon.GetComponent<TranslatableUIText>().ApplyTextToUI();
				uiCurrentSlot.veaponImage.enabled = true;
				uiCurrentSlot.veaponImage.sprite = data.spriteIcon;
				// The panel draws the previous step as the base bar and the current step as the
				// next bar, so the gap shows what the last upgrade added.
				uiCurrentSlot.barDamage.fillAmount = data.currentUpgrade.previousFillAmountDamageBar;
				uiCurrentSlot.barNextDamage.fillAmount = data.currentUpgrade.fillAmountDamageBar;
				uiCurrentSlot.textDamage.text = data.currentUpgrade.textDamage;
				uiCurrentSlot.barRadius.fillAmount = data.currentUpgrade.previousFillAmountRadiusBar;
				uiCurrentSlot.barNextRadius.fillAmount = data.currentUpgrade.fillAmountRadiusBar;
				uiCurrentSlot.textRadius.text = data.currentUpgrade.textRadius;
				uiCurrentSlot.upgradeCost.text = data.currentUpgrade.price.price.ToString();

				// Picks the panel state from the current grade. With indexMaxUpgrade 3, grade 3 or
				// higher hides the upgrade button and shows full bars, grade 0 to 2 wires the
				// upgrade button, and a negative grade matches neither case and leaves the button
				// as it was.
				switch (data.indexCurrentUpgrade)
				{
					case int n when n >= data.indexMaxUpgrade:
						uiCurrentSlot.barDamage.fillAmount = data.currentUpgrade.fillAmountDamageBar;
						uiCurrentSlot.barNextDamage.fillAmount = 0;
						uiCurrentSlot.textDamage.gameObject.SetActive(false);
						uiCurrentSlot.textRadius.gameObject.SetActive(false);
						uiCurrentSlot.barRadius.fillAmount = data.currentUpgrade.fillAmountRadiusBar;
						uiCurrentSlot.barNextRadius.fillAmount = 0;
						uiCurrentSlot.buttonUpdate.gameObject.SetActive(false);

						break;
					case int n when n >= 0:



						uiCurrentSlot.buttonUpdate.gameObject.SetActive(true);
						uiCurrentSlot.buttonUpdate.onClick.RemoveAllListeners();
						uiCurrentSlot.buttonUpdate.onClick.AddListener(
							() =>
							{
								Debug.Log("нажата длякаждого???");

								// Upgrade click: with enough money, plays the sound, buys the next
								// step and redraws this card; otherwise the shop switches to tab
								// 2.
								if (data.EnoughMoneyForPurchase())
								{
									MusicBox.PlaySoundUp();
									data.ExecutePurchase();
									
									Debug.Log("Улучшение!!!!!!!!!!!!!!! " + item.imageIcon.sprite.name);
									 UpdateItemState(item, data);
								}
								else
								{
									Debug.Log("girl say - not money for purchase");

									UIWindowShop.instance.SelectTab(2);
								}
							}
						);
						break;
					default:
						break;
				}
			}
			else if (!currentSlot.isContainsWeapon)
			{
				
				item.buttonGetWeapon.interactable = true;

				// An empty slot clears the panel and lets the player equip this card's weapon.
				uiCurrentSlot.CleanUISlot();

			}
		}



		var typeObject = data.id;
		item.imageIcon.sprite = data.spriteIcon;
		item.textName.text = data.TitleText;

		// Grade tiles are set only for owned content, because locked content has grade -1.
		if (data.indexCurrentUpgrade >= 0 && item.barGrade != null)
		{
			item.barGrade.SetCountEnabledTiles(data.indexCurrentUpgrade);
		}
		 

		// Weapon cards start with the previous step as the base bar, empty next bars and no value
		// texts. Spell cards show the previous step against the current one with the damage text.
		if (item.barNextRadius != null)
		{
			item.barRadius.fillAmount = data.currentUpgrade.previousFillAmountRadiusBar;
			item.barNextRadius.fillAmount = 0;
			item.textRadius.text =string.Empty;
			item.barDamage.fillAmount = data.currentUpgrade.previousFillAmountDamageBar;
			item.barNextDamage.fillAmount = 0;
			item.textDamage.text =string.Empty;
		}
		else
		{
			item.barNextDamage.fillAmount = data.currentUpgrade.fillAmountDamageBar;
			item.barDamage.fillAmount = data.currentUpgrade.previousFillAmountDamageBar;
			item.textDamage.text =  data.currentUpgrade.textDamage;
		}
		 
		item.indexTypeItem = typeObject;

		int indexGrade = -1;
		for (int tempIndexGrade = 0; tempIndexGrade < manager.unlockedContentByGradeShop.Length; tempIndexGrade++)
		{
			if (ContinsInGradeShop(tempIndexGrade, typeObject))
			{
				indexGrade = tempIndexGrade;
				break;
			}
		}


		// Resets the shared parts of the card before branching, so each branch below only sets
		// what differs from the default.
		item.textDescriptionForUnlock.enabled = false;
		item.barGrade.gameObject.SetActive(false);
		item.SetItemColor(Color.white );
		if (item.barNextRadius != null)
		{
			item.barGrade.gameObject.SetActive(false);
			// A weapon is offered when all of its required weapons are open. Id 0 is let through
			// on its own, because an empty requirement list counts as not open.
			if ((NecessaryWeaponsAreOpen(data.id) )|| typeObject == 0)
			{


				// Owned weapon: the buy button is hidden and the bars show the current step with
				// nothing pending.
				if (GetContentGrade(typeObject) >= 0)
				{
					item.imageLock.enabled = false;
					item.textDescriptionForUnlock.enabled = false;
					item.priceButtonBuy.text = (data.currentUpgrade.price.price + string.Empty);


					item.textOnButtonBuy.text = LocalizationFacade.GetTextById("Upgrade");
					item.SetRadiusBarLocPos(new Vector3(-24.4f, -50, 0));
					item.SetDamageBarLocPos(new Vector3(-24.4f, -15, 0));
					item.imageButtonBuy.color = colorUnLockedWeapon;

					item.buttonBuy.gameObject.SetActive(false);
					item.textDamage.enabled = false;
					item.textRadius.enabled = false;
					item.barDamage.fillAmount = data.currentUpgrade.fillAmountDamageBar;
					item.barNextDamage.fillAmount = 0;
					item.barRadius.fillAmount = data.currentUpgrade.fillAmountRadiusBar;
					item.barNextRadius.fillAmount = 0;

					switch (data.indexCurrentUpgrade)
					{
						// At or above indexMaxUpgrade the button reads "Max", the price and coin
						// are hidden and the button stops responding.
						case int n when n >= data.indexMaxUpgrade:
							item.imageLock.enabled = false;
							item.textOnButtonBuy.text = LocalizationFacade.GetTextById("Max");
							item.imageButtonBuy.color = colorUpgradedWeapon;
							item.buttonBuy.interactable = false;
							item.imageCoinOnButton.enabled = false; ;
							item.priceButtonBuy.enabled = false;
							item.textDamage.gameObject.SetActive(false);
							item.barDamage.fillAmount = data.currentUpgrade.fillAmountDamageBar;
							item.barNextDamage.fillAmount = 0;
							item.barRadius.fillAmount = data.currentUpgrade.fillAmountRadiusBar;
							item.barNextRadius.fillAmount = 0;
							item.SetRadiusBarLocPos(new Vector3(-24.4f, -50, 0));
							item.SetDamageBarLocPos(new Vector3(-24.4f, -15, 0));
							item.textRadius.gameObject.SetActive(false);

							break;
						default:
							break;
					}
				}
				else
				{
					// Requirements are met but the weapon is not owned: the card offers an unlock
					// at priceUnlock and shows the stats of step 0.
					item.textDescriptionForUnlock.enabled = true;
					item.textDescriptionForUnlock.GetComponent<TranslatableUIText>().id = "id_canOpenTheGun";
					item.textDescriptionForUnlock.GetComponent<TranslatableUIText>().ApplyTextToUI();
					item.textOnButtonBuy.text = LocalizationFacade.GetTextById("Open");
					item.priceButtonBuy.text = data.priceUnlock.price + string.Empty;
					item.imageButtonBuy.color = colorLockedInShopWeapon;
					item.SetItemColor(colorDisabledIcon, colorDisabledBGIcon, colorCanOpenItem);
					item.barDamage.fillAmount = data.upgrades[0].fillAmountDamageBar;
					item.barNextDamage.fillAmount = 0;
					item.barRadius.fillAmount = data.upgrades[0].fillAmountRadiusBar;
					item.barNextRadius.fillAmount = 0;
				
					item.buttonGetWeapon.gameObject.SetActive(false);
					item.buttonBuy.interactable = true;
					item.buttonBuy.onClick.RemoveAllListeners();
					item.buttonBuy.onClick.AddListener(
						() =>
						{

							// Unlock click: if priceUnlock can be paid, the weapon is unlocked,
							// its equip button is shown and every card is redrawn; otherwise the
							// shop switches to tab 2.
							if (data.priceUnlock.EnoughForPurchase)
							{

								data.ExecuteUnlock();
								item.buttonGetWeapon.gameObject.SetActive(true);
								item.buttonGetWeapon.interactable = true;
								Debug.Log("Куплено!!!!!!!!!!!!!!");
								UpdateUI();

							}
							else
							{
								Debug.Log("girl say - not money for purchase");
								UIWindowShop.instance.SelectTab(2);
							}
						}
					);

				}
			}
			else
			{
				// Requirements are not met: the text key is "id_needOpen" followed by the enum
				// name that FirstClosedWeapon returns, and the buy button is disabled.
				item.textDescriptionForUnlock.enabled = true;
				var needOpen = FirstClosedWeapon(data.id);
				Debug.Log((int)needOpen + " " + needOpen);
				var needOpenText = "id_needOpen" + needOpen.ToString();
				item.textDescriptionForUnlock.GetComponent<TranslatableUIText>().id = needOpenText;
				item.textDescriptionForUnlock.GetComponent<TranslatableUIText>().ApplyTextToUI();
				item.textOnButtonBuy.text = LocalizationFacade.GetTextById("Open");
				item.buttonBuy.interactable = false;
				item.imageButtonBuy.color = colorLockedInShopWeapon;
				item.SetItemColor(colorDisabledIcon, colorDisabledBGIcon, colorDisabledBGItem);
				item.priceButtonBuy.text = data.priceUnlock.price + string.Empty;
				item.barDamage.fillAmount = data.upgrades[0].fillAmountDamageBar;
				item.barNextDamage.fillAmount = 0;
				item.barRadius.fillAmount = data.upgrades[0].fillAmountRadiusBar;
				item.barNextRadius.fillAmount = 0;
				item.buttonGetWeapon.gameObject.SetActive(false);
				Debug.Log("если не открыта предыдущая");
			}
		}
		else if(item.barNextRadius==null)
		{
			
			 // The spell path reads the count of held spells through this cast, so data for cards
			 // without barNextRadius has to be SpellUpgrades.
			 var spell = data as SpellUpgrades;
		
			if ((NecessarySpellsAreOpen(data.id)) || typeObject == 0 )
			{

				

				// Owned spell: the upgrade button is always shown, with its grade bar and the
				// upgrade price.
				if (GetContentGrade(typeObject) >= 0)
				{
					item.imageLock.enabled = false;
					item.buttonBuy.gameObject.SetActive(true);
					item.textDescriptionForUnlock.enabled = false;
					item.priceButtonBuy.text = (data.currentUpgrade.price.price  + string.Empty);
					item.barGrade.gameObject.SetActive(true);
					item.textOnButtonBuy.text = LocalizationFacade.GetTextById("Upgrade");
					item.imageButtonBuy.color = colorUnLockedWeapon;
					item.SetDamageBarLocPos(new Vector3(-23.3f, 23.6f, 0.7f));
					item.buttonBuy.onClick.RemoveAllListeners();
					item.buttonBuy.onClick.AddListener(
						() =>
						{
							// The sound plays on every click, before the money check.
							MusicBox.PlaySoundUp();
							Debug.Log("нажата длякаждого???");
							if (data.EnoughMoneyForPurchase())
							{
								 
								data.ExecutePurchase();
								Debug.Log("Улучшение!!!!!!!!!!!!!!! " + item.imageIcon.sprite.name);
								UpdateItemState(item, data);
							}
							else
							{
								Debug.Log("girl say - not money for purchase");
								UIWindowShop.instance.SelectTab(2);
							}
						}
					);
					switch (data.indexCurrentUpgrade)
					{
						case int n when n >= data.indexMaxUpgrade:
							item.imageLock.enabled = false;
							item.textOnButtonBuy.text = LocalizationFacade.GetTextById("Max");
							item.imageButtonBuy.color = colorUpgradedWeapon;
							item.buttonBuy.interactable = false;
							item.imageCoinOnButton.enabled = false; ;
							item.priceButtonBuy.enabled = false;
							item.barDamage.fillAmount = data.currentUpgrade.fillAmountDamageBar;
							item.barNextDamage.fillAmount = 0;
							item.textDamage.gameObject.SetActive(false);
							item.SetDamageBarLocPos(new Vector3(-23.3f, 23.6f, 0.7f));
							break;
						default:
							break;
					}
				}
				else
				{
					// The lock icon shows only while the player holds none of this spell.
					if (spell.countSpells <= 0)
					{
						item.imageLock.enabled = true;
					}
					else
					{
						item.imageLock.enabled = false;
					}
					item.priceButtonBuy.enabled = true;
					item.priceButtonBuy.text = (data.priceUnlock.price + string.Empty);
		
					item.buttonBuy.interactable = true;
					item.textDescriptionForUnlock.enabled = true;
					item.textDescriptionForUnlock.text = LocalizationFacade.GetTextById("id_canOpenTheSpell");
					item.textOnButtonBuy.text = LocalizationFacade.GetTextById("Open");
					item.imageButtonBuy.color = colorLockedWeapon;
					item.SetItemColor(colorDisabledIcon, colorDisabledBGIcon, colorCanOpenItem);
			
					item.buttonBuy.onClick.RemoveAllListeners();
					item.buttonBuy.onClick.AddListener(
						() =>
						{

							if (data.priceUnlock.EnoughForPurchase)
							{

								// Unlocking a spell takes priceUnlock and sets grade 0.
								data.ExecuteUnlock();
								UpdateUI();
 

							}
							else
							{
								Debug.Log("girl say - not money for purchase");
								UIWindowShop.instance.SelectTab(2);
							}
						}
					);

				}
			}
			else
			{
				if (spell.countSpells <= 0)
				{
					item.imageLock.enabled = true;
				}
				else
				{
					item.imageLock.enabled = false;
				}
						item.textDescriptionForUnlock.enabled = true;
				var needOpen = FirstClosedSpell(data.id);
				Debug.Log((int)needOpen+" "+ needOpen);
				var needOpenText = "id_needOpen" + needOpen.ToString();
				item.textDescriptionForUnlock.text = LocalizationFacade.GetTextById(needOpenText);
				item.buttonBuy.interactable = false;
				item.imageButtonBuy.color = colorLockedInShopWeapon;
				item.SetItemColor(colorDisabledIcon, colorDisabledBGIcon, colorDisabledBGItem);
				item.priceButtonBuy.text = (data.priceUnlock.price + string.Empty);
				 
			}
		}
	}

	/// <summary>
	/// Id 0 has no predecessor and counts as open; for id 3 the method checks that weapon 2 has a
	/// saved grade of 0 or higher.
	/// </summary>
	protected bool PreviousWeaponIsOpen(int idWeapon)
	{
		if (idWeapon - 1 >= 0)
			return UserSaves.instance.GetWeaponUpgrade((ID_Weapon)idWeapon - 1) >= 0;

	 
		return true;
	}

	/// <summary>
	/// Reads the requirement list for idWeapon from the shop's unlock conditions and stops at the
	/// first weapon still locked, so the result is the state of the last weapon checked. With
	/// requirements [A, B], where A is open and B is locked, the result is false; with an empty
	/// list the loop never runs and the result is false.
	/// </summary>
	protected bool NecessaryWeaponsAreOpen(int idWeapon)
	{
		bool isOpen = false;

		 var availableWeapon = UIWindowShop.instance.unlockWeaponCondition;
		var weaponNecessaryToUnlock = availableWeapon[idWeapon].necessaryWeapon;
		for (int j = 0; j < weaponNecessaryToUnlock.Length; j++)
		{
			isOpen = UserSaves.instance.GetWeaponUpgrade(weaponNecessaryToUnlock[j]) >= 0;
			if (!isOpen)
			break;
		}
		return isOpen;
	}
	/// <summary>
	/// Scans the whole requirement list and keeps overwriting the result, so it returns the last
	/// listed weapon whose saved grade is exactly -1, or Gun when none is.
	/// </summary>
	protected ID_Weapon FirstClosedWeapon(int idWeapon)
	{
		ID_Weapon closedWeapon = ID_Weapon.Gun;
		var availableWeapon = UIWindowShop.instance.unlockWeaponCondition;
		var weaponNecessaryToUnlock = availableWeapon[idWeapon].necessaryWeapon;
		for (int j = 0; j < weaponNecessaryToUnlock.Length; j++)
		{
			if (UserSaves.instance.GetWeaponUpgrade(weaponNecessaryToUnlock[j]) == -1)
			{
				closedWeapon = weaponNecessaryToUnlock[j];
			}
		}
		 return closedWeapon;
	}

	/// <summary>
	/// Same rule as NecessaryWeaponsAreOpen, for spells. An empty requirement list gives false.
	/// </summary>
	protected bool NecessarySpellsAreOpen(int idSpell)
	{
		Debug.Log(idSpell + " "+"Оружие - "+ (ID_Spell)idSpell);
		bool isOpen = false;

		var availableSpell = UIWindowShop.instance.unlockSpellCondition;
		var spellNecessaryToUnlock = availableSpell[idSpell].necessarySpell;
		for (int j = 0; j < spellNecessaryToUnlock.Length; j++)
		{
			isOpen = UserSaves.instance.GetSpellUpgrade(spellNecessaryToUnlock[j]) >= 0;
			Debug.Log("Необходимое заклинание для разбокировки " + spellNecessaryToUnlock[j] + " состояние - " + isOpen);

			if (!isOpen)
				break;
		}
		return isOpen;
	}
	/// <summary>
	/// Like FirstClosedWeapon: returns the last required spell with grade -1, or TNT when none is.
	/// </summary>
	protected ID_Spell FirstClosedSpell(int idSpell)
	{
		ID_Spell closedSpell = ID_Spell.TNT;
		var availableSpell = UIWindowShop.instance.unlockSpellCondition;
		var spellNecessaryToUnlock = availableSpell[idSpell].necessarySpell;
		for (int j = 0; j < spellNecessaryToUnlock.Length; j++)
		{
			if (UserSaves.instance.GetSpellUpgrade(spellNecessaryToUnlock[j]) == -1)
			{
				closedSpell = spellNecessaryToUnlock[j];
			}
		}
		return closedSpell;
	}
}
