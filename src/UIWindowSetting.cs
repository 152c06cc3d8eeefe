/*
 * Settings window that changes the language through LocalizationFacade. While the window is
 * enabled, it refreshes the shown language icon and name each time the language-changed event
 * fires. The close button goes through CallBackHideDestoyWindow.
 */
#pragma warning disable 649
using UnityEngine;
using UnityEngine.UI;

public class UIWindowSetting : UIWindow
{
    public Button buttonClose;
    public Button buttonNextLanguage;
    public Button buttonPreviousLanguage;
    public Image languageImage;
    public Text languageNameLabel;

    public Button[] buttonsForSettingSound;
    public Button[] buttonsForSettingMusic;

    protected override void Start()
    {
        base.Start();

        buttonClose.onClick.AddListener(OnClickClose);
        buttonNextLanguage.onClick.AddListener(OnClickNextLang);
        buttonPreviousLanguage.onClick.AddListener(OnClickPreviousLang);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Subscribed in OnEnable and removed in OnDisable, so a hidden or destroyed window is not
        // called back.
        LocalizationFacade.OnLanguageChanged += UpdateLanguageView;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        LocalizationFacade.OnLanguageChanged -= UpdateLanguageView;
    }

    void OnClickClose()
    {
        CloseWindow();
    }

    void OnClickNextLang()
    {
        // This handler does not refresh the label and icon; UpdateLanguageView does that when
        // OnLanguageChanged is raised.
        LocalizationFacade.NextLanguage();
    }

    void OnClickPreviousLang()
    {
        LocalizationFacade.PreviousLanguage();
    }

    void UpdateLanguageView()
    {
        // Both targets are optional, and each one is skipped when it is not assigned.
        if (languageImage != null)   languageImage.sprite = LocalizationFacade.CurrentLanguageIcon;
        if (languageNameLabel != null)  languageNameLabel.text = LocalizationFacade.CurrentLanguageName;
    }

    void CloseWindow()
    {
        CallBackHideDestoyWindow();
    }
}
