/*
 * Shows the season label and the level label side by side, separated by three spaces, and rebuilds
 * the text whenever the selected season, the selected level or the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

    public class SeasonAndLevelNumber : MonoBehaviour
    {
        Text text;

        void Awake()
        {
            text = GetComponent<Text>();
            UpdateText();
            UserSaves.instance.OnChangeSelectedSeason += UpdateText;
            UserSaves.instance.OnChangeSelectedLevel += UpdateText;
            LocalizationFacade.OnLanguageChanged += UpdateText;
        }

        void OnDestroy()
        {
            UserSaves.instance.OnChangeSelectedSeason -= UpdateText;
            UserSaves.instance.OnChangeSelectedLevel -= UpdateText;
            LocalizationFacade.OnLanguageChanged -= UpdateText;
        }

        void UpdateText()
        {
            text.text = BuildString();
        }

        /// <summary>
        /// This overload matches the season and level events; it ignores the index and rebuilds the
        /// whole string through BuildString.
        /// </summary>
        void UpdateText(int index)
        {
            text.text = BuildString();
        }

        public static string BuildString()
        {
            return string.Format("{0}   {1}", SeasonNumber.BuildString(), LevelNumber.BuildString());
        }
    }
