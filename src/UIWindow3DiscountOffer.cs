/*
 * A window whose close button runs the completion callback, then hides and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindow3DiscountOffer : UIWindow
{
    public Button buttonCloseWindow;

    protected override void Start()
    {
        base.Start();
        buttonCloseWindow.onClick.AddListener(() =>
        {
            CallBackHideDestoyWindow();
        });
    }
}
