using UnityEngine;
using UnityEngine.UI;

public class UIWindowBuyRes : UIWindow
{
    public Button buttonClose;
    protected override void Start()
    {
        base.Start();
        // Closing runs OnCompleteWork.
        buttonClose.onClick.AddListener(() =>
        {
            // Disabled so a second tap during the hide delay does not close twice.
            buttonClose.interactable = false;
            CallBackHideDestoyWindow();
        });
    }
}
