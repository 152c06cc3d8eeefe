/*
 * Turns a row of buttons into a stepped value from 1/n to 1. Clicking button i lights buttons 0
 * through i and raises OnChangeValue with (i+1)/n, so with five buttons, clicking index 2 lights
 * three buttons and reports 0.6.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TunerByButtons : MonoBehaviour
{
    [SerializeField]
    Sprite spriteEnabled;
    [SerializeField]
    Sprite spriteDisabled;
    [SerializeField]
    Button[] buttons;
    [SerializeField]
    int indexSelectedButton;

    float valueTuner;

    public float ValueTuner
    {
        get
        {
            return valueTuner;
        }
        set
        {
            valueTuner = value;
            // Reverses the click formula. The setter redraws the buttons but does not raise
            // OnChangeValue, and a value of 0 gives -1, which disables every button.
            indexSelectedButton = (int)(value * buttons.Length) - 1;
            UpdateSpritesForButtons();
        }
    }

    public event Action<float> OnChangeValue;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Each lambda gets its own copy; otherwise all of them would share the loop variable
            // and see its final value.
            int index = i;
            buttons[index].onClick.AddListener(() => ChangePosProgressBar(index));
        }
    }

    void ChangePosProgressBar(int indexClickedButton)
    {
        indexSelectedButton = indexClickedButton;
        UpdateSpritesForButtons();

        float value = (float)(indexClickedButton + 1) / buttons.Length;

        if (OnChangeValue != null)
        {
            // Raised before valueTuner is updated, so handlers that read ValueTuner still see the
            // previous value.
            OnChangeValue(value);
        }

        valueTuner = value;
    }

    void UpdateSpritesForButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            ((Image)buttons[i].targetGraphic).sprite = i <= indexSelectedButton ? spriteEnabled : spriteDisabled;
        }
    }
}
