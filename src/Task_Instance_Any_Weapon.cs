/*
 * A tutorial step that waits for the shop window's close button to exist. If the button exists at
 * Start, the step runs base Start, subscribes to weapon-instance events, starts a scaling
 * animation and calls CallBackOnStart. Otherwise Update polls each frame and does the same setup
 * once the button appears, but without base Start. When a weapon is instanced, the animation
 * returns to idle. On destroy the step unsubscribes and makes the close button interactable.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Task_Instance_Any_Weapon : TutorialTaskBase
{
    bool objectFound;
    Animator buttonScaling;
    protected override void Start()
    {
        if (UIWindowShop.instance.buttonClose != null)
        {
            base.Start();
            UserSaves.instance.OnInstanceWeapon += OnInstanceWeapon;
            FindButtonForScaling();
            // Setting this flag stops Update from subscribing and scaling a second time.
            objectFound = true;
            CallBackOnStart();
        }
    }
    protected override void Update()
    {
        base.Update();
        if (UIWindowShop.instance.buttonClose != null && !objectFound)
        {
            UserSaves.instance.OnInstanceWeapon += OnInstanceWeapon;
            FindButtonForScaling();
            objectFound = true;
            CallBackOnStart();
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Removing a handler that was never added leaves a C# event unchanged, so this also works
        // if setup never ran.
        UserSaves.instance.OnInstanceWeapon -= OnInstanceWeapon;
        UIWindowShop.instance.buttonClose.interactable = true;
    }

    void FindButtonForScaling()
    {
        var weaponItems = GameObject.FindObjectsOfType<ShopWeaponItem>();
        for (int i = 0; i < weaponItems.Length; i++)
        {
            // The item is chosen by its icon sprite name and by this object's name; if several
            // items match, the last match keeps buttonScaling.
            if (weaponItems[i].imageIcon.sprite.name == "Gun" && gameObject.name.Contains("TaskWaitInstanceWeapon1"))
            {
                buttonScaling = weaponItems[i].animatorGetWeapon;
                buttonScaling.enabled = true;
                buttonScaling.Play("ButtonScaing");
            }
            else if (weaponItems[i].imageIcon.sprite.name == "SubmichineGun" && gameObject.name.Contains("TaskWaitInstanceWeapon2"))
            {
                buttonScaling = weaponItems[i].animatorGetWeapon;
                buttonScaling.enabled = true;
                buttonScaling.Play("ButtonScaing");
            }
        }
    }
    void OnInstanceWeapon()
    {
        // buttonScaling stays null when no item matched, so the idle animation is only played if
        // one was found.
        if (buttonScaling != null)
        {
            buttonScaling.Play("ButtonIdle");
        }
    }
}
