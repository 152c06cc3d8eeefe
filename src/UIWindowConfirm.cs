/*
 * Shows a yes/no dialog. Yes closes it through CallBackHideDestoyWindow, while No or the
 * alternative close button first raises OnClickNot and then hides and destroys the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowConfirm : UIWindow
{
    public Text textTitle;
    public Text textMessage;
    public Text textInButton;
    public Button buttonYes;
    public Button buttonNot;

    public event Action OnClickNot;

    protected override void Start()
    {
        base.Start();

        buttonYes.onClick.AddListener(() =>
        {
            CallBackHideDestoyWindow();
        });

        // The No button is optional; when it is not assigned, only Yes and the alternative close
        // button can dismiss the dialog.
        if(buttonNot != null) buttonNot.onClick.AddListener(() =>
        {
            OnClickButtonNot();
        });
    }

    void OnClickButtonNot()
    {
        if(OnClickNot != null) OnClickNot();
        HideAndDestoyWindow();
    }

    protected override void OnClickAlternativeButtonClose()
    {
        OnClickButtonNot();
    }
}
