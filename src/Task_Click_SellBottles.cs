/*
 * A tutorial click step on the factory's sell-bottles button. Start moves the camera to normalized
 * position 1 and, if a girl-talk window is open, calls MoveToCam on it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Task_Click_SellBottles : TutorialClickButton
{
    public override Button button
    {
        get { return FactoryUI.instance.buttonSellBottels; }
    }

    protected override void Start()
    {
        base.Start();
        CameraController.instance.SetPosNormalized(1);

        var window = FindObjectOfType<UIWindowGirlTalk>();
        // The window is optional; without one, only the camera moves.
        if (window != null)
        {
            window.MoveToCam();
        }
    }
}
