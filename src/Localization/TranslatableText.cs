/*
 * Pairs a text id with its translated string; Init sets both.
 */
using UnityEngine;

namespace Localization
{
	[System.Serializable]
	public class TranslatableText
	{
		public string id;

		[Multiline]
		public string translatabaleText;

		public void Init(string _id, string _text)
		{
			translatabaleText = _text;
			id = _id;
		}
	}
}
