using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One slot of the casino reel: shows its prize and reports it, with the slot's index, when the
/// pointer enters it.
/// </summary>
public class SlotReeelOfCasino : MonoBehaviour, IPointerEnterHandler
{
    public Image imageItem;
    public Text textCount;

    public event Action<UIWindowCasino.Prize, int> OnPointerEnter;

    UIWindowCasino.Prize prize;
    int indexSlot;

    public void Fill(UIWindowCasino.Prize _prize, Sprite spritePrize, int _indexSlot)
    {
        prize = _prize;
        indexSlot = _indexSlot;
        imageItem.sprite = spritePrize;
        textCount.text = prize.count.ToString();
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if (OnPointerEnter != null) OnPointerEnter(prize, indexSlot);
    }
}
