/*
 * Keeps a Text showing the localized text for wordID followed by the selected level's number
 * counted from one. It rebuilds the string whenever the selected level or the language changes.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Text))]
public class LevelNumber : MonoBehaviour
{
    private const string wordID = "Level";

    private Text text;

    /// <summary>
    /// UserSaves.instance must already exist when Awake runs. Both handlers are removed again in
    /// OnDestroy.
    /// </summary>
    private void Awake()
    {
        text = GetComponent<Text>();
        UpdateText();
        UserSaves.instance.OnChangeSelectedLevel += UpdateText;
        LocalizationFacade.OnLanguageChanged += UpdateText;
    }

    private void OnDestroy()
    {
        UserSaves.instance.OnChangeSelectedLevel -= UpdateText;
        LocalizationFacade.OnLanguageChanged -= UpdateText;
    }

    private void UpdateText(int indexLevel)
    {
        text.text = BuildString(indexLevel);
    }
    private void UpdateText()
    {
        text.text = BuildString();
    }

    public static string BuildString()
    {
        return BuildString(UserSaves.instance.IndexSelectedLevel);
    }

    /// <summary>
    /// The index is zero-based, so index 0 is shown with the number 1.
    /// </summary>
    public static string BuildString(int index)
    {
        return string.Format("{0} {1}", LocalizationFacade.GetTextById(wordID), index + 1);
    }
}
