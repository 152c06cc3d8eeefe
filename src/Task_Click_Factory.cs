/*
 * A tutorial click step on the factory's sell-bottles button. It owns btnsCounter, which
 * Task_Click_Casino also increments. Start replaces the button's listeners with one handler that
 * removes itself, sells the bottles and ends the step once both clicks are counted.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Task_Click_Factory : TutorialClickButton
{
    /// <summary>
    /// Shared counter; the step ends when it reaches 2, one increment from each button's handler.
    /// </summary>
    public int btnsCounter;
    public override Button button
    {
        get { return FactoryUI.instance.buttonSellBottels; }
    }

    Animator buttonScaling;
    protected override void Start()
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnClickButtonPlay);
        // The button is forced interactable so the player can click it during this step.
        button.interactable = true;
        buttonScaling = button.GetComponent<Animator>();
        buttonScaling.enabled = true;
        buttonScaling.Play("ButtonHomeUpgrade");
    }

    void OnClickButtonPlay()
    {
        btnsCounter++;
        button.onClick.RemoveListener(OnClickButtonPlay);
        buttonScaling.Play("ButtonHomeUpgradeIdle");

        // Selling is called directly, since Start removed the button's usual listener.
        FactoryUI.instance.SellBottles();

        if (btnsCounter >= 2)
            CallBackAndDestroy();
    }
}
