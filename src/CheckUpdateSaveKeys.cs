/*
 * Brings an older save up to the current layout. UpdateSaveKeys must run first, because it
 * captures the saved and default data that the checks read. A weapon-upgrade array shorter than
 * the default is padded with -1 entries up to the default length. A missing ad-experience
 * PlayerPrefs key is filled with the default value. Each change is followed by a save.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckUpdateSaveKeys
{
	private UserSave curentUserSave;
	private UserSave defoultSave;

	public void UpdateSaveKeys()
	{
		curentUserSave = UserSaves.instance.savedData;
		defoultSave = UserSaves.instance.defaultSavedData;

		CheckWeapons();
		CheckAdExpiriens();
	}

	private void CheckWeapons()
	{
		const int nullIndexWeaponUpgrade = -1;
		int actualLenght = curentUserSave.weaponsUpgrade.Length;
		if (actualLenght < defoultSave.weaponsUpgrade.Length)
		{
			List<int> weaponsUpgrade = new List<int>(curentUserSave.weaponsUpgrade);
			// For example, 3 saved entries against a default of 5 appends two -1 entries, and the
			// first three keep their values.
			int deltaLenght = defoultSave.weaponsUpgrade.Length - actualLenght;
			for (int i = 0; i < deltaLenght; i++)
			{
				weaponsUpgrade.Add(nullIndexWeaponUpgrade);
			}
			UserSaves.instance.savedData.weaponsUpgrade = weaponsUpgrade.ToArray();
			UserSaves.instance.Save();
		}
	}

	private void CheckSpells(int actualLenght)
	{

	}

	private void CheckAdExpiriens()
	{
		if(!PlayerPrefs.HasKey("playerAdExperience"))
		{
			PlayerPrefs.SetInt("playerAdExperience", defoultSave.playerAdExperience);
			UserSaves.instance.Save();
		}
	}

}
