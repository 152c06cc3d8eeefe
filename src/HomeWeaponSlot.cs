/*
 * A house slot that can hold one weapon, unlocking once the saved home grade reaches
 * gradeHomeForUnlock and opening the shop when its button is clicked. Awake reads the button
 * graphic, sets the lock visuals and subscribes to save and game-state events, which OnDestroy
 * removes. Start then spawns any weapon the save records for this slot. OnEnable and OnDisable
 * keep the shared allSlots list to enabled slots, so the static helpers can toggle every live slot
 * at once. Weapon stats come from weaponsConfig both when a weapon spawns and when its grade
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class HomeWeaponSlot : MonoBehaviour
{
    [HideInInspector]
    public bool isLocked = true;
    public ID_SlotWeapon id;
    public ConfigWeaponsList weaponsConfig;
    public Button button;
    public Transform place;
    public ID_Weapon[] weapons;

    UIChooseWeapon windowChoose;

    int indexSelectedButton;

    public GameObject instancedWeapon;
    public ID_Weapon instancedWeaponID;
    public int instancedWeaponPriceDiscounted;
    /// <summary>
    /// Resale factor for a spawned weapon: a price of 150 gives (int)(150 * 0.7) = 105, with the
    /// cast truncating any fraction.
    /// </summary>
    const float discountCoeff = .7f;

    Image buttonImage;
    Color buttonNormalColor;

    bool ignoreClickButton;

    public int gradeHomeForUnlock;
    [HideInInspector]
    public bool isContainsWeapon;

    public GameObject window;
    public GameObject windowLattice;
    /// <summary>
    /// Shared by all instances, so a disabled slot is absent from it and ignored by the static
    /// helpers.
    /// </summary>
    public static List<HomeWeaponSlot> allSlots = new List<HomeWeaponSlot>();

    public SpriteRenderer door;
    public Sprite spriteOpenDoor;

    public GameObject[] additionalObjects;

    public GameObject rectGlow;

    void Awake()
    {
        buttonImage = button.targetGraphic as Image;
        // Captured before any recolouring so InstanceWeaponInSlot can keep these RGB values while
        // zeroing alpha.
        buttonNormalColor = buttonImage.color;

        // Runs before Start, so lock visuals are correct before any saved weapon is spawned; needs
        // UserSaves and GamePlayManager instances to exist already.
        UpdateLockedState(UserSaves.instance.HomeUpgrade);

        UserSaves.instance.OnChangeHomeGrade += OnChangeHomeUpgrade;
        UserSaves.instance.OnChangeWeaponGrade += OnChangeWeaponGrade;
        GamePlayManager.instance.OnGameStarting += OnGameStarting;
        GamePlayManager.instance.OnEnterToMetaGame += OnEnterToMetaGame;
    }

    private void OnDestroy()
    {
        UserSaves.instance.OnChangeHomeGrade -= OnChangeHomeUpgrade;
        UserSaves.instance.OnChangeWeaponGrade -= OnChangeWeaponGrade;
        GamePlayManager.instance.OnGameStarting -= OnGameStarting;
        GamePlayManager.instance.OnEnterToMetaGame -= OnEnterToMetaGame;
    }

    private void OnEnable()
    {
        allSlots.Add(this);
    }

    private void OnDisable()
    {
        allSlots.Remove(this);
    }

    void Start()
    {
        // Each call to Init adds another click listener, so it runs once here rather than in
        // OnEnable.
        Init();
        TryInstancePurchasedWeapons();
        UpdateActiveRectGlow();
    }

    private void UpdateActiveRectGlow()
    {
        rectGlow.SetActive(instancedWeapon != null);
    }

    public void Init()
    {
        ignoreClickButton = false;

        button.onClick.AddListener(() =>
        {
            // The click sound below plays even when the slot is locked or clicks are ignored.
            if(!ignoreClickButton && !isLocked)
            {
                OnClick();
            }

            MusicBox.PlaySoundClick();
        });
    }

    private void OnGameStarting()
    {
        // Slots holding a weapon keep their extra objects and glow during play; only empty slots
        // hide them.
        if (instancedWeapon != null)
        {
            return;
        }

        for (int i = 0; i < additionalObjects.Length; i++)
        {
            additionalObjects[i].SetActive(false);
        }

        rectGlow.SetActive(false);
    }

    private void OnEnterToMetaGame()
    {
        // Same threshold test as UpdateLockedState, but the button, lattice and door are left as
        // they are.
        isLocked = UserSaves.instance.HomeUpgrade < gradeHomeForUnlock;

        for (int i = 0; i < additionalObjects.Length; i++)
        {
            additionalObjects[i].SetActive(!isLocked);
        }

        UpdateActiveRectGlow();
    }

    #region LockedState

    private void OnChangeWeaponGrade(ID_Weapon changedWeaponId)
    {
        // Only the slot holding the upgraded weapon refreshes its gun; others ignore the event.
        if (isContainsWeapon && instancedWeaponID == changedWeaponId)
        {
            GunBase gun = instancedWeapon.GetComponent<GunBase>();
            gun.SetPowerMod(weaponsConfig.DictWeapons[instancedWeaponID].currentPowerMod);
            gun.DistanceAttack = weaponsConfig.DictWeapons[instancedWeaponID].currentDistance;
        }   
    }

    void TryInstancePurchasedWeapons()
    {
        if(UserSaves.instance.IsSlotContainsInstancedWeapon(id))
        {
            InstanceWeaponInSlot(UserSaves.instance.GetInstancedWeaponForSlot(id));
        }
    }

    void UpdateLockedState(int currentHomeGrade)
    {
        // With gradeHomeForUnlock 3, grade 2 gives locked and grade 3 unlocked.
        isLocked = currentHomeGrade < gradeHomeForUnlock;
        SetActiveContentSlot(!isLocked);

        if(windowLattice != null)
        {
            windowLattice.SetActive(isLocked);
        }

        // The door is only ever switched to the open sprite, never back.
        if(door != null && !isLocked)
        {
            door.sprite = spriteOpenDoor;
        }

        for (int i = 0; i < additionalObjects.Length; i++)
        {
            additionalObjects[i].SetActive(!isLocked);
        }
    }

    void OnChangeHomeUpgrade(int homeGrade)
    {
        UpdateLockedState(homeGrade);
    }

    void SetActiveContentSlot(bool active)
    {
        button.gameObject.SetActive(active);

        if (active)
        {
            UpdateActiveRectGlow();
        }
        else
        {
            rectGlow.SetActive(false);
        }
    }

    #endregion

    void OnCoseWindowShop()
    {
        CameraController.instance.SetPaused(false);
        // Undoes OnClick: resumes the camera and re-enables the slot, which re-adds it to
        // allSlots.
        gameObject.SetActive(true);
    }

    public void OnClick()
    {
        // Both branches pause the camera, hide this slot (removing it from allSlots) and tell the
        // shop which slot it serves; an empty slot also opens the weapon tab's extra window.
        if (isContainsWeapon)
        {
            CameraController.instance.SetPaused(true);
            gameObject.SetActive(false);

            UIFactory.MakeWindow(ID_Window.UIWindowShop, OnCoseWindowShop);
            UIWindowShop.instance.currentWeaponSlot = this;
            UIMetaGame.SetVisableUIMetaGame(false);
        }
        else
        {
            CameraController.instance.SetPaused(true);
            gameObject.SetActive(false);

            UIFactory.MakeWindow(ID_Window.UIWindowShop, OnCoseWindowShop);

            UIWindowShop.instance.currentWeaponSlot = this;
            UIWindowShop.instance.weaponTap.ShowAdditionalWindow();
            UIMetaGame.SetVisableUIMetaGame(false);
        }
    }

    void Window_OnSelectWeapon(ID_Weapon idWeapon, int priceWeapon)
    {
        // Unsubscribing first means one selection spawns and saves exactly one weapon.
        windowChoose.OnSelectWeapon -= Window_OnSelectWeapon;

        InstanceWeaponInSlot(idWeapon);
        UserSaves.instance.AddInstancedWeapon(idWeapon, id);
    }

    public void InstanceWeaponInSlot(ID_Weapon idWeapon)
    {
        isContainsWeapon = true;

        if (window != null)
        {
            window.SetActive(false);
        }

        // Alpha zero hides the button graphic so the spawned weapon shows, while keeping its
        // original tint.
        buttonImage.color = new Color(buttonNormalColor.r, buttonNormalColor.g, buttonNormalColor.b, 0f);
        instancedWeapon = Instantiate(ResourcesLoader.instance.LoadWeaponByType(idWeapon));
        instancedWeaponID = idWeapon;
        int price = weaponsConfig.DictWeapons[idWeapon].price.price;
        // Stored for the shop as the discounted value of the weapon now in this slot.
        instancedWeaponPriceDiscounted = (int)(price * discountCoeff);
        instancedWeapon.transform.position = place.position;
        instancedWeapon.transform.localRotation = Quaternion.identity;

        GunBase gun = instancedWeapon.GetComponent<GunBase>();
        gun.SetPowerMod(weaponsConfig.DictWeapons[idWeapon].currentPowerMod);
        gun.DistanceAttack = weaponsConfig.DictWeapons[idWeapon].currentDistance;

        rectGlow.SetActive(true);
    }

    void OnCloseWindowChooseWeapon()
    {
        CameraController.instance.SetPaused(false);
        UIMetaGame.instance.gameObject.SetActive(true);
    }

    public static void EnableOnlyUnlockedSlots()
    {
        // Snapshot of unlocked slots; locked ones are left unchanged rather than switched off.
        var unlockedSlots = allSlots.Where(a => !a.isLocked).ToArray();

        for (int i = 0; i < unlockedSlots.Length; i++)
        {
            unlockedSlots[i].SetActiveContentSlot(true);
        }
    }
    public static void SetActiveWeaponSlots(bool active)
    {
        for (int i = 0; i < allSlots.Count; i++)
        {
            allSlots[i].SetActiveContentSlot(active);
        }
    }
}
