/*
 * A tutorial click step on the shop's upgrade button. It moves the camera to normalized position
 * 0.3 and turns off isOpenShopIfNotMoney for as long as the step exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_UpgradeShop : TutorialClickButton
{
    public override Button button
    {
        get { return Shop.instance.buttonUpgrade; }
    }

    protected override void Start()
    {
        base.Start();
        CameraController.instance.SetPosNormalized(0.3f);
        Shop.instance.isOpenShopIfNotMoney = false;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The flag is set back to true when the step is destroyed, so it cannot stay off after the
        // tutorial.
        Shop.instance.isOpenShopIfNotMoney = true;
    }
}
