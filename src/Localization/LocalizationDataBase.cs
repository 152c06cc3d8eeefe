/*
 * Asset that looks up localized text for the current language, whose name is read from and written
 * to UserSaves. Lookups go through the name-keyed dictionary. When the current name has no entry,
 * the first entry the dictionary enumerates is used with a warning. With no languages at all,
 * FindText and FindID return an empty string. NextLanguage and PreviousLanguage step through the
 * languages array with wrap-around and only change the stored name; they raise no event
 * themselves.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Localization
{

	[CreateAssetMenu(fileName = "Localization", menuName = "Localization")]
	public class LocalizationDataBase : ScriptableObject
	{
		public LaunguageGroup languagesGroup;
		
		public string CurrentLanguageName
		{
			get
			{
				return UserSaves.instance.CurrentLanguage;
			}
			set
			{
				UserSaves.instance.CurrentLanguage = value;
			}
		}

		public Sprite currentLanguageIcon
		{
			get
			{
				DataLanguage _dataLanguage = null;
				if(TryGetDataLanguage(out _dataLanguage))
				{
					return _dataLanguage.languageIcon;
				}

				return null;
			}
		}

		private string currentLanguageName;

		public List<string> allIDS = new List<string>();

		private Dictionary<string, DataLanguage> dictionaryLanguages
		{
			get
			{
				return languagesGroup.dictionaryLanguages;
			}
		}

		/// <summary>
		/// The dictionary is not serialized, so it is rebuilt whenever the asset loads or is reset.
		/// </summary>
		private void OnEnable()
		{
			UpdateDirectionary();
		}

		void Reset()
		{
			UpdateDirectionary();
		}

		public void UpdateDirectionary()
		{
			languagesGroup.UpdateDirectionary();
		}

		public string FindText(string id)
		{
			DataLanguage _dataLanguage = null;
			if (TryGetDataLanguage(out _dataLanguage))
			{
				return _dataLanguage.FindText(id);
			}
			else
			{
				return string.Empty;
			}
		}

		public string FindID(string text)
		{
			DataLanguage _dataLanguage = null;
			if (TryGetDataLanguage(out _dataLanguage))
			{
				return _dataLanguage.FindID(text);
			}
			else
			{
				return string.Empty;
			}
		}

		private bool TryGetDataLanguage(out DataLanguage _dataLanguage)
		{
			_dataLanguage = null;
			if (dictionaryLanguages.TryGetValue(CurrentLanguageName, out _dataLanguage))
			{
				return true;
			}
			else
			{
				if(dictionaryLanguages.Count > 0)
				{
					// For example, a stored name missing from the group gets the first dictionary
					// entry instead of failing.
					_dataLanguage = dictionaryLanguages.Values.ElementAt(0);
					Debug.LogWarning("В списке поддерживаемых языков нет текущего языка системы, поэтому применяем первый дефолтный язык (первый в списке)");
					return true;
				}
				else
				{
					Debug.LogError("нет языков локализации");
					Debug.LogError("нет подходящего текста локализации");
					return false;
				}
			}
		}

		public void NextLanguage()
		{
			int currentLanguageIndex = GetCurrentLanguageIndex();
			// For example, with three languages at index 2 the next is index 0, and an unknown
			// current name jumps to index 0.
			if (currentLanguageIndex >= 0)
			{
				var languages = languagesGroup.languages;
				if (languages != null)
				{
					int newLanguageIndex = currentLanguageIndex + 1;
					if (newLanguageIndex >= languages.Length)
					{
						newLanguageIndex = 0;
					}
					CurrentLanguageName = languages[newLanguageIndex].language;
				}
			}
			else
			{
				if (languagesGroup.languages.Length > 0)
				{
					CurrentLanguageName = languagesGroup.languages[0].language;
				}
			}
		}

		public void PreviousLanguage()
		{
			int currentLanguageIndex = GetCurrentLanguageIndex();
			if (currentLanguageIndex >= 0)
			{
				var languages = languagesGroup.languages;
				if (languages != null)
				{
					// From index 0 this wraps to the last index.
					int newLanguageIndex = currentLanguageIndex - 1;
					if (newLanguageIndex < 0)
					{
						newLanguageIndex = languages.Length - 1;
					}
					CurrentLanguageName = languages[newLanguageIndex].language;
				}
			}
			else
			{
				if (languagesGroup.languages.Length > 0)
				{
					CurrentLanguageName = languagesGroup.languages[0].language;
				}
			}
		}

		private int GetCurrentLanguageIndex()
		{
			var languages = languagesGroup.languages;
			if (languages != null)
			{
				for (int i = 0; i < languages.Length; i++)
				{
					string curLanguageName = languages[i].language;
					// Ordinal, case-sensitive match against the stored name; the method returns -1
					// when nothing matches or the array is null.
					if(curLanguageName.Equals(CurrentLanguageName, System.StringComparison.Ordinal))
					{
						return i;
					}
				}
			}

			return -1;
		}
	}
}
