/*
 * A tutorial click step on the casino button that works together with a Task_Click_Factory on the
 * same object. Both share that component's btnsCounter. Each handler runs once, because it removes
 * itself. Whichever of the two clicks comes second ends the step.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Task_Click_Casino : TutorialClickButton
{
    public override Button button
    {
        get { return UIMetaGame.instance.buttonToCasino; }
    }

    Animator buttonScaling;
    protected override void Start()
    {
        // Base Start is not called. All listeners are replaced, so clicking only runs this step's
        // handler.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnClickButtonPlay);
        buttonScaling = button.GetComponent<Animator>();
        buttonScaling.enabled = true;
        buttonScaling.Play("ButtonScaing");
    }

    void OnClickButtonPlay()
    {
        // The counter lives on Task_Click_Factory, so that component must be on this object, or
        // GetComponent returns null and this line throws.
        GetComponent<Task_Click_Factory>().btnsCounter++;
        button.onClick.RemoveListener(OnClickButtonPlay);
        buttonScaling.Play("ButtonIdle");

        // The casino action is called by hand, because Start removed the button's own listeners.
        UIMetaGame.instance.OnClickToCasino();

        if (GetComponent<Task_Click_Factory>().btnsCounter >= 2)
            CallBackAndDestroy();
    }


}
