/*
 * A tutorial step that points the player at one shop upgrade. After a short delay it finds the
 * shop window and disables every buy button except the item with indexTypeItem 0. It also locks
 * the tabs, vertical scrolling, the close button and the add-money button. It then parents an
 * arrow onto the target button. Clicking the target disables it, removes the listener, destroys
 * the arrow and ends the step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_Upgrade : TutorialTaskBase
{
    UIWindowShop shop;
    ScrollRect scroll;
    Button targetButton;

    public Transform arrow;

    private void Awake()
    {
        // The arrow stays hidden until the coroutine has placed it on the target button.
        arrow.gameObject.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(ProgrammShowArrowOverButtonUpgrade());
    }


    IEnumerator ProgrammShowArrowOverButtonUpgrade()
    {
        // A scaled 0.1 second wait before looking up the shop and its items.
        yield return new WaitForSeconds(0.1f);
        shop = FindObjectOfType<UIWindowShop>();
        var buttons = shop.GetComponentsInChildren<ShopWeaponItem>();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].buttonBuy.interactable = false;
        }

        // First throws InvalidOperationException if no item has indexTypeItem 0.
        targetButton = buttons.First(a => a.indexTypeItem == 0).buttonBuy;
        targetButton.interactable = true;

        // This ScrollRect is found from the spells tab's content; it is the scroll view that is
        // locked below.
        scroll = shop.spellsTap.rootContent.GetComponentInParent<ScrollRect>();
        shop.weaponTap.toggleTap.interactable = false;
        shop.spellsTap.toggleTap.interactable = false;
        shop.moneyTap.toggleTap.interactable = false;

        scroll.vertical = false;
        shop.buttonClose.interactable = false;
        shop.buttonAddMoney.interactable = false;

        arrow.gameObject.SetActive(true);
        // Setting parent keeps the arrow's world position, so localPosition is then zeroed to
        // centre it on the button.
        arrow.parent = targetButton.transform;
        arrow.localPosition = Vector3.zero;

        targetButton.onClick.AddListener(OnClickUpgrade);
    }

    void OnClickUpgrade()
    {
        targetButton.interactable = false;
        targetButton.onClick.RemoveListener(OnClickUpgrade);
        CompleteWork();
    }

    void CompleteWork()
    {
        if (arrow.gameObject != null)
        {
            // The arrow is now a child of the shop button, so destroying this step would not
            // remove it; it is destroyed on its own.
            Destroy(arrow.gameObject);
        }
        CallBackAndDestroy();
    }
}
