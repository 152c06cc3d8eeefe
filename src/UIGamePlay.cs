/*
 * Drives the in-game HUD. Start subscribes to hit-point, money, wall-grade, game-start and
 * manual-shooting events, and OnDestroy removes the same handlers. Update polls spawner progress
 * and runs a three-state shooting-mode indicator (Manual, WaitSwitch, Auto). Pausing stops time,
 * hides this HUD and opens a pause window whose completion callback reverses those steps.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlay : UIWindow
{
    public static UIGamePlay instance;
    /// <summary>
    /// Resolved through the singletons on every access, so Home and Wall instances must exist in
    /// both Start and OnDestroy.
    /// </summary>
    public DamageReceiver healHome { get { return Home.instance.damageReceiver; } }
    public DamageReceiver healWall { get { return Wall.instance.damageReceiver; } }

    #region SERIALIZE
    public Image HomeBar_HP;
    public Image WallBar_HP;
    public Image Wall_Icon;

    public Image SpawnBar;

    public Button pauseButton;

    public Slider sliderSpawn;

    public Sprite spriteAutoMode;
    public Sprite spriteManualMode;

    public Button buttonAutoShooting;

    public GunControllState gunsControllState;

    private Image imageButtonSwitchShooting;

    public Image indicatorManualShooting;

    public Image manualAim;
    #endregion

    public static event Action OnGamePaused;
    public static event Action OnGameUnPaused;

    [SerializeField]
    private Text textMoneyCount;

    [SerializeField]
    private float durationManualShooting = 1;
    public GameObject countdown;
    private ManualAim showManualAim;

    private bool IsManualShooting
    {
        get { return isManualShooting; }
        set
        {
            if(isManualShooting != value)
            {
                isManualShooting = value;
            }
        }
    }

    private bool isManualShooting;
    private float timeStartWaitSwitchControllState;

    private void Awake()
    {
        instance = this;
        // Throws if the button's target graphic is not an Image; the cached image later swaps
        // between the auto and manual sprites.
        imageButtonSwitchShooting = (Image)buttonAutoShooting.targetGraphic;
    }

    protected override void Start()
    {
        base.Start();

        pauseButton.onClick.AddListener(OnClickPause);
        buttonAutoShooting.onClick.AddListener(SwitchAutoShooting);

        UpdateWallBarState();        
        UpdateMoneyCounter();

        healHome.OnHpChanged += OnHomeGetHit;
        healWall.OnHpChanged += OnWallGetHit;

        GunBase.OnWeaponBeginManualShooting += OnWeaponBeginManualShooting;
        GunBase.OnWeaponEndingManualShooting += OnWeaponEndingManualShooting;

        UserSaves.instance.OnMoneyChanged += UpdateMoneyCounter;
        UserSaves.instance.OnChangeWallGrade += OnChangeWallGrade;

        GamePlayManager.instance.OnEnterToGame += OnGameStarted;
        showManualAim = manualAim.GetComponent<ManualAim>();
    }

    private void OnDestroy()
    {
        healHome.OnHpChanged -= OnHomeGetHit;
        healWall.OnHpChanged -= OnWallGetHit;

        GunBase.OnWeaponBeginManualShooting -= OnWeaponBeginManualShooting;
        GunBase.OnWeaponEndingManualShooting -= OnWeaponEndingManualShooting;

        UserSaves.instance.OnMoneyChanged -= UpdateMoneyCounter;
        UserSaves.instance.OnChangeWallGrade -= OnChangeWallGrade;

        GamePlayManager.instance.OnEnterToGame -= OnGameStarted;
    }

    private void Update()
    {
        // Polled every frame; the slider only mirrors the bar's fill.
        SpawnBar.fillAmount = Spawner.instance.ProgressSpawnProgramm;
        sliderSpawn.value = SpawnBar.fillAmount;

        // After manual shooting ends, the indicator fills from 0 to 1 over durationManualShooting
        // seconds before the guns return to auto. For example, with a duration of 1 and an end at
        // Time.time 10.0, the fill is 0.5 at 10.5 and the switch happens at 11.0. Time.time is
        // scaled, so a pause with timeScale 0 stalls this wait.
        if (gunsControllState == GunControllState.WaitSwitch)
        {
            float fillAmount = (Time.time - timeStartWaitSwitchControllState) / durationManualShooting;
            indicatorManualShooting.fillAmount = fillAmount;

            if(fillAmount >= 1)
            {
                indicatorManualShooting.enabled = false;
                imageButtonSwitchShooting.sprite = spriteAutoMode;
                GunBase.isWeaponControlledManually = false;
                gunsControllState = GunControllState.Auto;
            }
        }

        else if (gunsControllState == GunControllState.Manual)
        {
            showManualAim.AimPosition();
        }
    }

    private void OnGameStarted()
    {
        UpdateMoneyCounter();
        UpdateObjects();
    }

    private void UpdateMoneyCounter()
    {       
       // Shows the money collected this session from GamePlayManager, not the saved total,
       // although the saves' money event also triggers it.
       textMoneyCount.text = GamePlayManager.instance.CollectedMoney.ToString();
    }

    private void UpdateObjects()
    {
        // Deactivating and then reactivating restarts the countdown object's enable logic on each
        // game start.
        countdown.SetActive(false);
        countdown.SetActive(true);
    }
   
    private void OnWeaponBeginManualShooting()
    {
        manualAim.enabled = true;
        indicatorManualShooting.fillAmount = 0;
        indicatorManualShooting.enabled = true;
        imageButtonSwitchShooting.sprite = spriteManualMode;
        gunsControllState = GunControllState.Manual;
        IsManualShooting = true;
    }

    private void OnWeaponEndingManualShooting()
    {
        manualAim.enabled = false;
        // Entering WaitSwitch with the current time starts the fill that Update advances; the
        // indicator stays visible until that fill completes.
        gunsControllState = GunControllState.WaitSwitch;
        IsManualShooting = false;
        timeStartWaitSwitchControllState = Time.time;
    }

    private void OnWeaponEndManualShooting()
    {
        
    }

    private void SwitchAutoShooting()
    {       
    }
    
    private void OnChangeWallGrade(int index)
    {
        UpdateWallBarState();
    }

    private void UpdateWallBarState()
    {
        // A negative wall upgrade level hides both the wall icon and its HP bar.
        bool enabled = UserSaves.instance.WallUpgrade >= 0;
        Wall_Icon.gameObject.SetActive(enabled);
        WallBar_HP.transform.parent.gameObject.SetActive(enabled);
    }

    private void OnHomeGetHit()
    {
        HomeBar_HP.fillAmount = healHome.progress;
    }

    private void OnWallGetHit()
    {
        WallBar_HP.fillAmount = healWall.progress;
    }

    private void OnClickPause()
    {
        // Time stops before the window opens. The pause window's completion callback restores
        // timeScale 1 and reactivates the HUD, so Update stays off while paused.
        Time.timeScale = 0;
        gameObject.SetActive(false);
        OnGamePaused?.Invoke();

        OpenPauseWindow();
    }

    private void OpenPauseWindow()
    {
        UIFactory.MakeWindow(ID_Window.WindowPause, () =>
        {
            OnGameUnPaused?.Invoke();
            Time.timeScale = 1;
            gameObject.SetActive(true);
        });
    }
}
