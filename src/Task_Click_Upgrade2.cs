/*
 * A tutorial step that points at the shop item with indexTypeItem 2. If Gun2 is already upgraded
 * at least once, it completes at once. Otherwise it enables the target buy button and locks the
 * tabs, vertical scrolling, the close button and the add-money button. It then parents an arrow
 * onto the target and waits for a click. Completion destroys the arrow, re-enables the close
 * button, closes the shop and ends the step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_Upgrade2 : TutorialTaskBase
{
    UIWindowShop shop;
    ScrollRect scroll;
    Button targetButton;
    public Transform arrow;

    private void Awake()
    {
    }

    protected override void Start()
    {
        base.Start();
        // An upgrade level of 1 or more means the player already did this, so the step closes the
        // shop and ends without setting anything up.
        if (UserSaves.instance.GetWeaponUpgrade(ID_Weapon.Gun2) >= 1)
        {
            CompleteWork();
            return;
        }
        shop = FindObjectOfType<UIWindowShop>();
        var buttons = shop.GetComponentsInChildren<ShopWeaponItem>();

        // First throws InvalidOperationException if no item has indexTypeItem 2.
        targetButton = buttons.First(a => a.indexTypeItem == 2).buttonBuy;
        targetButton.interactable = true;
        scroll = shop.spellsTap.rootContent.GetComponentInParent<ScrollRect>();
        shop.weaponTap.toggleTap.interactable = false;
        shop.spellsTap.toggleTap.interactable = false;
        shop.moneyTap.toggleTap.interactable = false;
        scroll.vertical = false;
        shop.buttonClose.interactable = false;
        shop.buttonAddMoney.interactable = false;
        // The parent setter keeps the world position; zeroing localPosition then centres the arrow
        // on the button.
        arrow.parent = targetButton.transform;
        arrow.localPosition = Vector3.zero;
        targetButton.onClick.AddListener(OnClickUpgrade);
    }

    void OnClickUpgrade()
    {
        targetButton.onClick.RemoveListener(OnClickUpgrade);
        CompleteWork();
    }

    void CompleteWork()
    {
        // The arrow was moved onto the shop's button, so it does not go with this step by itself.
        Destroy(arrow.gameObject);
        // On the early-skip path, Start returned before shop was set, so the window is looked up
        // here.
        if (shop == null)
            shop = FindObjectOfType<UIWindowShop>();
        // targetButton is still null when the step is skipped early.
        if (targetButton != null)
            targetButton.interactable = false;
        // The close button was disabled during the step and is turned back on before the window is
        // closed.
        shop.buttonClose.interactable = true;
        shop.CloseWindow();
        CallBackAndDestroy();
    }
}
