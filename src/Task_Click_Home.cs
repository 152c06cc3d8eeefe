using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial step for the home upgrade button; it runs the button's scaling animation while the step
/// is enabled.
/// </summary>
public class Task_Click_Home : TutorialClickButton
{
    public override Button button
    {
        get { return UIHome.instance.buttonUpgrade; }
    }

    Animator buttonScaling;

    protected override void Start()
    {
        base.Start();
        RestoreInteractableButtons();
    }
    private void OnEnable()
    {
        buttonScaling = button.GetComponent<Animator>();
        buttonScaling.enabled = true;
        buttonScaling.Play("ButtonHomeUpgrade");

    }
    /// <summary>
    /// Resets the button to idle before turning the animator off, so it does not stay scaled; the
    /// update applies the idle state at once, which Play alone leaves to the next frame.
    /// </summary>
    private void OnDisable()
    {
        buttonScaling.Play("ButtonHomeUpgradeIdle");
        buttonScaling.Update(0f);
        buttonScaling.enabled = false;

    }

}
