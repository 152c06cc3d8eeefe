/*
 * Fills a UI Text from the localization id and refreshes it when the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TranslatableUIText : MonoBehaviour
{
    private Text m_Text;

    public string id = string.Empty;

    public Text text
    {
        get
        {
            if (m_Text == null)
            {
                m_Text = GetComponent<Text>();
            }
            return m_Text;
        }
    }

    private void OnEnable()
    {
        // The facade calls the handler on subscribe, so the text is set as soon as the component
        // is enabled.
        LocalizationFacade.OnLanguageChanged += ApplyTextToUI;
    }

    private void OnDisable()
    {
        LocalizationFacade.OnLanguageChanged -= ApplyTextToUI;
    }

    [ContextMenu("ApplyTextToUI")]
    public void ApplyTextToUI()
    {
        text.text = LocalizationFacade.GetTextById(id);
    }
}
