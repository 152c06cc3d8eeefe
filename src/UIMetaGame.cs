/*
 * Runs the main hub screen: it wires its buttons to windows, scene loads and the play transition,
 * and keeps the play and leaderboard buttons in step with saved state. Opening a window usually
 * hides the hub and passes the window a close callback that shows it again, sometimes also pausing
 * and resuming the camera. Other code reaches the hub through the static instance, and the
 * UserSaves weapon event refreshes the play button while the hub exists. Start ends by opening the
 * daily bonus window over a hidden hub when a new reward day is due.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs ahead of default-order scripts, so the static instance is already set when their Awake
/// runs.
/// </summary>
[DefaultExecutionOrder(-10)]
public class UIMetaGame : MonoBehaviour {

    public static UIMetaGame instance;

    public Button buttonSetting;
    public Button buttonPlay;
    public Button buttonMap;
    public Button buttonShop;
    public Button buttonAddResurrection;
    public Button buttonAddCoins;
    public Button buttonToCasino;
    public Button buttonToLeaderBoard;

    public Text textWarning;

    /// <summary>
    /// The casino button's interactable state.
    /// </summary>
    public bool buttonToCasinoInteractible {
        get
        {
            return buttonToCasino.interactable;
        }
        set
        {
            buttonToCasino.interactable = value;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        buttonToCasinoInteractible = true;
        ReInitButtonPlay();
        buttonToCasino.onClick.AddListener(OnClickToCasino);
        buttonSetting.onClick.AddListener(OnClickButtonSetting);
        buttonMap.onClick.AddListener(OnClickButtonMap);
        buttonShop.onClick.AddListener(OnClickButtonShop);
        buttonAddResurrection.onClick.AddListener(() =>
        {
            MusicBox.PlaySoundClick();
            this.gameObject.SetActive(false);
            // The hub hides while the resurrection window is open, and the window's close callback
            // shows it again.
            UIFactory.MakeWindow(ID_Window.UIWindowBuyResurrection, () => { this.gameObject.SetActive(true); });
        });
        buttonAddCoins.onClick.AddListener(() =>
        {
            MusicBox.PlaySoundClick();
            this.gameObject.SetActive(false);
            // The shop is set up right after MakeWindow returns, on the instance it just created.
            GameObject instUI = UIFactory.MakeWindow(ID_Window.UIWindowShop, () => { this.gameObject.SetActive(true); });
            var shop = instUI.GetComponent<UIWindowShop>();
            shop.weaponTap.ShowAdditionalWindow();
            shop.indexSelectedTap = 2;
        });
        buttonToLeaderBoard.onClick.AddListener(() =>
        {
            GPS_LeaderBoard.ShowUI();
        });

        // Paired with the removal in OnDestroy, so the UserSaves event keeps no handler of a
        // destroyed hub.
        UserSaves.instance.OnInstanceWeapon += OnInstanceWeaponInHome;
        UpdateUI();
        OpenDailyBonus();
    }

    /// <summary>
    /// Once a day after the tutorial, the bonus window opens over the hidden hub on the day reached
    /// in the seven-day cycle; a new player's first day, or a day after the cycle, starts a new one.
    /// </summary>
    private void OpenDailyBonus()
    {
        UserSaves saves = UserSaves.instance;
        // Whole days since DateTime.MinValue in local time. With RewardCycleStartDay 1000 and
        // today 1002, dayOfCycle is 3.
        int today = (int)(System.DateTime.Now.Date.Ticks / System.TimeSpan.TicksPerDay);
        int dayOfCycle = today - saves.RewardCycleStartDay + 1;
        // If RewardDay is already 3 and dayOfCycle is 3, today's bonus was already shown and
        // nothing happens. With RewardDay 2 it goes on to day 3.
        if (!saves.GetAbstractStringState("AllTutorialsCompleted") || (saves.RewardDay > 0 && dayOfCycle <= saves.RewardDay))
        {
            return;
        }
        // With start day 1000 and today 1008, dayOfCycle is 9, so the cycle restarts with today as
        // day 1.
        if (saves.RewardDay == 0 || dayOfCycle > 7)
        {
            saves.RewardCycleStartDay = today;
            dayOfCycle = 1;
        }
        // Skipped days are not filled in: RewardDay 2 with dayOfCycle 5 becomes 5. The day is
        // stored before the window opens, so UIWindowBonus reads the new value.
        saves.RewardDay = dayOfCycle;
        this.gameObject.SetActive(false);
        UIFactory.MakeWindow(ID_Window.UIWindowBonus);
    }

    private void OnDestroy()
    {
        UserSaves.instance.OnInstanceWeapon -= OnInstanceWeaponInHome;
    }

    /// <summary>
    /// Clears every listener on the play button, including any added elsewhere, then adds
    /// OnClickButtonPlay, so repeated calls leave exactly one.
    /// </summary>
    public void ReInitButtonPlay()
    {
        buttonPlay.onClick.RemoveAllListeners();
        buttonPlay.onClick.AddListener(OnClickButtonPlay);
    }

    public void OnClickToCasino()
    {
        MusicBox.PlaySoundClick();
        this.gameObject.SetActive(false);
        GeneralManager.LoadCasino();
        GPS_CloudSaver.PushGameDataToCloud();
    }

    private void OnClickButtonSetting()
    {
        MusicBox.PlaySoundClick();
        this.gameObject.SetActive(false);
        // The camera stays paused while settings are open and is resumed in the close callback
        // before the hub reappears.
        CameraController.instance.SetPaused(true);
        UIFactory.MakeWindow(ID_Window.WindowSetting, () =>
        {
            CameraController.instance.SetPaused(false);
            this.gameObject.SetActive(true);
        });
    }

    private void OnInstanceWeaponInHome()
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        // The leaderboard is usable only while Social.localUser reports an authenticated user.
        // This is checked at Start and on each weapon event.
        if (Social.localUser.authenticated)
        {
            buttonToLeaderBoard.interactable = true;
        }
        else
        {
            buttonToLeaderBoard.interactable = false;
        }

        int countInstancedWeapon = UserSaves.instance.CountInstancedWeapon;
        // Play needs at least one instanced weapon. With none, play is disabled and the warning
        // text shows instead.
        if (countInstancedWeapon > 0)
        {
            instance.buttonPlay.interactable = true;
            instance.textWarning.enabled = false;
        }
        else
        {
            instance.textWarning.enabled = true;
            instance.buttonPlay.interactable = false;
        }
    }

    private void OnChangeSelectedSeason(int indexSeason)
    {
        buttonToCasinoInteractible = true;
    }

    private void OnChangeSelectedLevel(int indexLevel)
    {
        buttonToCasinoInteractible = true;
    }

    private void OnClickButtonShop()
    {
        MusicBox.PlaySoundClick();
        CameraController.instance.SetPaused(true);
        this.gameObject.SetActive(false);
        UIFactory.MakeWindow(ID_Window.UIWindowShop, OnCoseWindowShop);
    }

    private void OnClickButtonMap()
    {
        MusicBox.PlaySoundClick();
        this.gameObject.SetActive(false);
        GeneralManager.LoadLevelsMap();
    }

    private void OnCoseWindowSetting()
    {
        this.gameObject.SetActive(true);
    }

    public void OnClickButtonPlay()
    {
        MusicBox.PlaySoundClick();
        GamePlayManager.instance.ToGamePlayState();
        GPS_CloudSaver.PushGameDataToCloud();
    }

    private void OnCoseWindowShop()
    {
        CameraController.instance.SetPaused(false);
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows or hides the hub together with UIWall, UIHome, Shop and FactoryUI, so each of those
    /// instances must already exist.
    /// </summary>
    public static void SetVisableUIMetaGame(bool active)
    {
        instance.gameObject.SetActive(active);
        UIWall.instance.gameObject.SetActive(active);
        UIHome.instance.gameObject.SetActive(active);
        Shop.instance.SetVisableUIMetaGame(active);
        FactoryUI.instance.SetVisableUIMetaGame(active);
    }
}
