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
            CallBackHideDestoyWindow();
        });
    }
}
