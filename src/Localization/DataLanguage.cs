using UnityEngine;

namespace Localization
{
	/// <summary>
	/// The texts of one language; FindText and FindID give an empty string when nothing matches.
	/// </summary>
	[System.Serializable]
	public class DataLanguage
	{
		public string language;
		public Sprite languageIcon;
		public TranslatableText[] texts;

		public string FindText(string id)
		{
			for (int i = 0; i < texts.Length; i++)
			{
				if (texts[i].id == id)
				{
					return texts[i].translatabaleText;
				}
			}
			return string.Empty;
		}

		public string FindID(string text)
		{
			for (int i = 0; i < texts.Length; i++)
			{
				if (texts[i].translatabaleText == text)
				{
					return texts[i].id;
				}
			}
			return string.Empty;
		}
	}
}
