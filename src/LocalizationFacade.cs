/*
 * Static entry point to the localization asset, which is loaded from Resources and cached on first
 * access. A failed load logs an error and is retried on the next access. Language switching goes
 * through here so that subscribers are notified after the stored language changes.
 */
using UnityEngine;
using UnityEngine.Events;
using Localization;

public static class LocalizationFacade
{
	private const string pathToPrefab = "LocalizationData";

	private static LocalizationDataBase s_FileLocalization;

	private static event UnityAction s_OnLanguageChanged;
	public static event UnityAction OnLanguageChanged
	{
		// Calls each new subscriber at once, so it gets the current text without waiting for a
		// change.
		add
		{
			s_OnLanguageChanged += value;
			value?.Invoke();
		}

		remove
		{
			s_OnLanguageChanged -= value;
		}
	}

	public static LocalizationDataBase currentFile
	{
		get
		{
			if (s_FileLocalization == null)
			{
				s_FileLocalization = Resources.Load<LocalizationDataBase>(pathToPrefab);
			}

			if (s_FileLocalization == null)
			{
				Debug.LogError("не удалось загрузить файл локализации");
			}
			return s_FileLocalization;
		}
	}

	public static Sprite CurrentLanguageIcon
	{
		get
		{
			return currentFile.currentLanguageIcon;
		}
	}

	public static string CurrentLanguageName
	{
		get
		{
			return currentFile.CurrentLanguageName;
		}
	}

	public static void NextLanguage()
	{
		currentFile.NextLanguage();
		s_OnLanguageChanged?.Invoke();
	}

	public static void PreviousLanguage()
	{
		currentFile.PreviousLanguage();
		s_OnLanguageChanged?.Invoke();
	}

	public static string[] GetAvailableIDS()
	{
		return currentFile.allIDS.ToArray();
	}

	public static string GetTextById(string targetId)
	{
		return currentFile.FindText(targetId);
	}

	public static string GetIdByText(string text)
	{
		return currentFile.FindID(text);
	}
}
