/*
 * Mirrors the saved money amount into a Text: it subscribes in Awake, draws the first value in
 * Start, redraws on each OnMoneyChanged and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextMoneyCounter: MonoBehaviour
{
    public Text textMoney;

    void Awake()
    {
        UserSaves.instance.OnMoneyChanged += OnMoneyChanged;
    }

    void OnDestroy()
    {
        UserSaves.instance.OnMoneyChanged -= OnMoneyChanged;
    }

    void Start () {
        UpdateMoneyCount();
    }

    void OnMoneyChanged()
    {
        UpdateMoneyCount();
    }

    void UpdateMoneyCount()
    {
        textMoney.text = UserSaves.instance.Money.ToString();
    }

}
