/*
 * Maps language names to their data. Unity does not serialize the dictionary, so it stays empty
 * until UpdateDirectionary rebuilds it from the array.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Localization
{
    [System.Serializable]
    public class LaunguageGroup
    {
		public DataLanguage[] languages;
		public Dictionary<string, DataLanguage> dictionaryLanguages = new Dictionary<string, DataLanguage>();
		public void UpdateDirectionary()
		{
			dictionaryLanguages.Clear();
			for (int i = 0; i < languages.Length; i++)
			{
				DataLanguage currentLanguage = languages[i];
				// A repeated name keeps the first entry and logs an error.
				if (dictionaryLanguages.ContainsKey(currentLanguage.language) == false)
				{
					dictionaryLanguages.Add(currentLanguage.language, currentLanguage);
				}
				else
				{
					Debug.LogError("такой язык уже содержится в словаре");
				}
			}
		}
	}
}
