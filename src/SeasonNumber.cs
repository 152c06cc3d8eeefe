/*
 * Displays the localized word for season followed by the one-based season number, and keeps it
 * current through the season-selection and language-change events.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public sealed class SeasonNumber: MonoBehaviour
{
    const string wordID = "Season";
    Text text;

    void Awake()
    {
        text = GetComponent<Text>();
        UpdateText();
        UserSaves.instance.OnChangeSelectedSeason += UpdateText;
        LocalizationFacade.OnLanguageChanged += UpdateText;
    }

    void OnDestroy()
    {
        UserSaves.instance.OnChangeSelectedSeason -= UpdateText;
        LocalizationFacade.OnLanguageChanged -= UpdateText;
    }

    void UpdateText()
    {
        text.text = BuildString();
    }

    /// <summary>
    /// Uses the index passed in by the event instead of reading the saved selection.
    /// </summary>
    public void UpdateText(int indexSeason)
    {
        text.text = BuildString(indexSeason);
    }

    public static string BuildString()
    {
        return BuildString(UserSaves.instance.IndexSelectedSeason);
    }

    /// <summary>
    /// The index is zero-based: index 0 gives the localized word, a space and 1.
    /// </summary>
    public static string BuildString(int index)
    {
        return LocalizationFacade.GetTextById(wordID) + " " + (index + 1).ToString();
    }
}
