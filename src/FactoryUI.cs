using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bottle factory of the base. It fills bottles over time until its boxes are full (at most
/// UserSave.MaxCountBottels); the bottles sell for money. Boxes add room, upgrades fill faster.
/// Purchases are paid from the money; without enough money the shop opens on the coins tab.
/// The save keeps the time point at which the factory stops work (all bottles filled); the
/// count of bottles follows from it, so filling goes on while the game is closed.
/// </summary>
public class FactoryUI : MonoBehaviour
{
    public static FactoryUI instance;

    public Button buttonBuyBox;
    public Button buttonSellBottels;
    public Button buttonUpgrade;

    public Text textCountBottels;
    public Text textPriceBox;
    public Text textPriceUpgrade;

    [Tooltip("The factory's UI of the base, hidden in the game play")]
    public GameObject uiMetaGame;

    [Tooltip("How many bottles one box holds")]
    public int countBottelsInBox;
    [Tooltip("Price of a box: element i is paid while the factory has i boxes")]
    public int[] pricesBox;
    [Tooltip("Price of each factory upgrade: element i takes the factory from grade i to grade i + 1")]
    public int[] pricesUpgrade;
    [Tooltip("Seconds to fill one bottle, by factory grade")]
    public float[] secondsFillBottelByGrade;
    [Tooltip("Money paid for one bottle")]
    public int moneyForBottel;

    static UserSaves saves { get { return UserSaves.instance; } }

    int grade { get { return saves.FactoryUpgrade; } }

    int capacity { get { return Mathf.Min(saves.CountBoxes * countBottelsInBox, UserSave.MaxCountBottels); } }

    long ticksFillBottel { get { return (long)(secondsFillBottelByGrade[grade] * TimeSpan.TicksPerSecond); } }

    /// <summary>
    /// The last grade is the save's maximum or the last one with a price, whichever comes first.
    /// </summary>
    bool isMaxGrade { get { return grade >= UserSave.maxIndexFactoryUpgrade || grade >= pricesUpgrade.Length; } }

    bool isMaxBoxes { get { return saves.CountBoxes >= pricesBox.Length || saves.CountBoxes * countBottelsInBox >= UserSave.MaxCountBottels; } }

    static long now { get { return DateTime.Now.ToFileTime(); } }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        buttonBuyBox.onClick.AddListener(OnClickButtonBuyBox);
        buttonSellBottels.onClick.AddListener(SellBottles);
        RestoreButtonUpgade();
        saves.OnChangeFactoryGrade += OnChangeFactoryGrade;

        UpdateCountBottels();
        UpdateUI();
    }

    void OnDestroy()
    {
        saves.OnChangeFactoryGrade -= OnChangeFactoryGrade;
    }

    void Update()
    {
        UpdateCountBottels();
    }

    public void SetVisableUIMetaGame(bool active)
    {
        uiMetaGame.SetActive(active);
    }

    public void SellBottles()
    {
        MusicBox.PlaySoundSell();

        UpdateCountBottels();
        int money = saves.CountBottels * moneyForBottel;
        saves.Money += money;
        saves.MoneyEarnedByFactory += money;
        SetCountBottels(0);
    }

    /// <summary>
    /// The tutorial's upgrade never sends the player to the shop: missing money is given first.
    /// </summary>
    public void OnClickButtonUpgradeForTutorial()
    {
        int price = pricesUpgrade[grade];
        if (saves.Money < price)
        {
            saves.Money += price;
        }
        Upgrade(price);
    }

    /// <summary>
    /// Gives the upgrade button its own handler back after the tutorial took it over.
    /// </summary>
    public void RestoreButtonUpgade()
    {
        buttonUpgrade.onClick.RemoveAllListeners();
        buttonUpgrade.onClick.AddListener(OnClickButtonUpgrade);
    }

    void OnClickButtonUpgrade()
    {
        MusicBox.PlaySoundClick();

        int price = pricesUpgrade[grade];
        if (saves.Money >= price)
        {
            Upgrade(price);
        }
        else
        {
            Shop.OpenShopWithMoneyTab();
        }
    }

    void Upgrade(int price)
    {
        UpdateCountBottels();
        saves.Money -= price;
        saves.FactoryUpgrade = grade + 1;
        // The bottles still to fill now go at the new grade's speed.
        SetCountBottels(saves.CountBottels);
        MusicBox.PlaySoundUp();
    }

    void OnClickButtonBuyBox()
    {
        MusicBox.PlaySoundClick();

        int price = pricesBox[saves.CountBoxes];
        if (saves.Money >= price)
        {
            UpdateCountBottels();
            saves.Money -= price;
            saves.CountBoxes++;
            SetCountBottels(saves.CountBottels);
            MusicBox.PlaySoundUp();
        }
        else
        {
            Shop.OpenShopWithMoneyTab();
        }
    }

    void OnChangeFactoryGrade(int newGrade)
    {
        UpdateUI();
    }

    /// <summary>
    /// Sets the count of bottles and moves the stop time point to when the rest will be filled.
    /// </summary>
    void SetCountBottels(int count)
    {
        saves.CountBottels = count;
        saves.TimePointStopFactoryWork = now + (capacity - count) * ticksFillBottel;
        UpdateUI();
    }

    /// <summary>
    /// Counts the bottles from the stop time point: the ones still to fill are those that the time
    /// left holds (a bottle being filled counts as not filled).
    /// </summary>
    void UpdateCountBottels()
    {
        long timeLeft = saves.TimePointStopFactoryWork - now;
        int countToFill = timeLeft > 0 ? (int)((timeLeft + ticksFillBottel - 1) / ticksFillBottel) : 0;
        int count = Mathf.Clamp(capacity - countToFill, 0, capacity);
        if (count != saves.CountBottels)
        {
            saves.CountBottels = count;
            UpdateUI();
        }
    }

    /// <summary>
    /// Buttons of purchases that are no longer possible are hidden.
    /// </summary>
    void UpdateUI()
    {
        textCountBottels.text = saves.CountBottels + "/" + capacity;

        buttonBuyBox.gameObject.SetActive(!isMaxBoxes);
        if (!isMaxBoxes)
        {
            textPriceBox.text = pricesBox[saves.CountBoxes].ToString();
        }

        buttonUpgrade.gameObject.SetActive(!isMaxGrade);
        if (!isMaxGrade)
        {
            textPriceUpgrade.text = pricesUpgrade[grade].ToString();
        }
    }
}
