/*
 * Shows one season of level buttons at a time. Setting ViewSeasonIndex redraws the buttons, season
 * marks and arrows, and updates the background and season-number components when they are
 * assigned. The arrows move only the viewed season, not the saved selection. Clicking a level
 * saves that level and the viewed season, then loads gameplay. Changes to the selected level or
 * season in UserSaves also trigger a redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class UILevelMap : MonoBehaviour
{
    /// <summary>
    /// Stays at -1 until Awake assigns the saved season.
    /// </summary>
    private int m_ViewSeasonIndex = -1;

    public ButtonLevel[] buttonsLevel;
    public Button buttonNextSeason;
    public Button buttonPreviousSeason;
    public Image[] selectSeasonMarks;
    public Sprite spriteEnabledSeason;
    public Sprite spriteDisabledSeason;
    public Button buttonSetting;
    public Button buttonShop;
    public Button buttonPlay;
    [SerializeField]
    private SeasonNumber m_SeasonNumberLevel;
    [SerializeField]
    private BG_Of_Season m_BgOfSeason;

    /// <summary>
    /// UpdateUI runs first. The two optional components are updated only when assigned, using
    /// Unity's object truth test.
    /// </summary>
    private int ViewSeasonIndex
    {
        set
        {
            m_ViewSeasonIndex = value;
            UpdateUI();
            if (m_BgOfSeason)
                m_BgOfSeason.SelectedSeasonIndex = value;
            if (m_SeasonNumberLevel)
                m_SeasonNumberLevel.UpdateText(value);
        }
        get { return m_ViewSeasonIndex; }
    }
    private UserSaves userSaves
    {
        get
        {
            return UserSaves.instance;
        }
    }

    private void Awake()
    {
        userSaves.OnChangeSelectedLevel += OnSelectedLevelChanged;
        userSaves.OnChangeSelectedSeason += OnSelectedSeasonChanged;

        buttonPlay.onClick.AddListener(() => { GeneralManager.LoadGamePlay(); });
        buttonShop.onClick.AddListener(() => { UIFactory.MakeWindow(ID_Window.UIWindowShop); });
        buttonSetting.onClick.AddListener(() => { UIFactory.MakeWindow(ID_Window.WindowSetting); });
        buttonNextSeason.onClick.AddListener(OnNextSeasonClick);
        buttonPreviousSeason.onClick.AddListener(OnPrevSeasonClick);

        for (int i = 0; i < buttonsLevel.Length; i++)
        {
            // A C# for loop shares one variable across all iterations. Without this copy, every
            // listener would see buttonsLevel.Length instead of its own index.
            int levelIndex = i;
            buttonsLevel[i].targetButton.onClick.AddListener(() => { OnClickButtonLevel(levelIndex); });
        }

        ViewSeasonIndex = userSaves.IndexSelectedSeason;
    }

    private void OnDestroy()
    {
        userSaves.OnChangeSelectedLevel -= OnSelectedLevelChanged;
        userSaves.OnChangeSelectedSeason -= OnSelectedSeasonChanged;
    }

    /// <summary>
    /// For each button, selected takes precedence over opened, and only those two states set star
    /// counts. Locked buttons keep their old star sprites, but Lock hides them.
    /// </summary>
    private void UpdateUI()
    {
        for (int i = 0; i < buttonsLevel.Length; i++)
        {
            var buttonLevel = buttonsLevel[i];

            if (userSaves.IsSelected(i, ViewSeasonIndex))
            {
                buttonLevel.Select();
                buttonLevel.SetStarsCount(userSaves.GetCountStarsForLevel(i, ViewSeasonIndex));
            }
            else if (userSaves.IsOpened(i, ViewSeasonIndex))
            {
                buttonLevel.Unlock();
                buttonLevel.SetStarsCount(userSaves.GetCountStarsForLevel(i, ViewSeasonIndex));
            }
            else
            {
                buttonLevel.Lock();
            }
        }

        // On the first season the previous button is hidden and not clickable, so the view stays
        // at zero or above.
        buttonPreviousSeason.targetGraphic.enabled = m_ViewSeasonIndex > 0;
        buttonPreviousSeason.interactable = m_ViewSeasonIndex > 0;
        // Next works only up to IndexLastOpenSeason, so the arrows never show a season past the
        // last opened one.
        buttonNextSeason.interactable = m_ViewSeasonIndex < userSaves.IndexLastOpenSeason;

        for (int i = 0; i < selectSeasonMarks.Length; i++)
        {
            // Marks are indexed by season, so with view 1 only mark 1 gets the enabled sprite.
            var mark = m_ViewSeasonIndex == i ? spriteEnabledSeason : spriteDisabledSeason;
            selectSeasonMarks[i].sprite = mark;
        }
    }

    private void OnSelectedLevelChanged(int selectedLevel)
    {
        UpdateUI();
    }
    private void OnSelectedSeasonChanged(int seletedSeason)
    {
        UpdateUI();
    }
    private void OnNextSeasonClick()
    {
        ViewSeasonIndex++;
        UpdateUI();
    }
    private void OnPrevSeasonClick()
    {
        ViewSeasonIndex--;
        UpdateUI();
    }
    private void OnClickButtonLevel(int indexButton)
    {
        // The season comes from the view, so choosing a level on a browsed season also makes that
        // season the selected one.
        userSaves.IndexSelectedLevel = indexButton;
        userSaves.IndexSelectedSeason = ViewSeasonIndex;
        GeneralManager.LoadGamePlay();
    }
}
