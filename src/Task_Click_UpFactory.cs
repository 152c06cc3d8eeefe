/*
 * A tutorial step on the factory upgrade button. It swaps the button's listeners for a one-shot
 * handler. The handler runs the tutorial version of the upgrade, restores the button and ends the
 * step.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Task_Click_UpFactory : TutorialClickButton
{
    public override Button button
    {
        get { return FactoryUI.instance.buttonUpgrade; }
    }

    protected override void Start()
    {
        base.Start();

        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => { 
            // Listeners are cleared before RestoreButtonUpgade runs, so whatever it adds is not
            // wiped afterwards.
            button.onClick.RemoveAllListeners(); 
            FactoryUI.instance.OnClickButtonUpgradeForTutorial();
            FactoryUI.instance.RestoreButtonUpgade();
            CallBackAndDestroy(); 
        });
    }
}
