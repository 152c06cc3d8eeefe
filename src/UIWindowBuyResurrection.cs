/*
 * Sells resurrection packs through in-app purchase buttons and closes after a purchase or on its
 * close button. The buy buttons stay hidden until IAP_Manager reports initialization, which
 * TryEnableUI attempts after an internet check, with a retry button while it fails. A completed
 * purchase records the purchase time, adds the pack's count to saved resurrections and pushes the
 * save to the cloud.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowBuyResurrection : UIWindow
{
    public ButtonBuyCountebleItems[] selledItems;
    public Button buttonClose;
    public GameObject warningMessageObj;
    public Button buttonCkeckInternet;

    protected override void Start()
    {
        base.Start();

        for (int i = 0; i < selledItems.Length; i++)
        {
            // Copied on each pass, so each purchase lambda adds its own pack's count instead of
            // reading the shared loop variable.
            var item = selledItems[i];
            selledItems[i].buttonBuy.onPurchaseComplete.AddListener((product) =>
            {
                // Stored as a Windows file time, the format DateTime.FromFileTime reads back.
                UserSaves.instance.TimePointAnyPurchase = System.DateTime.Now.ToFileTime();
                UserSaves.instance.CountResurrection += item.count;
                GPS_CloudSaver.PushGameDataToCloud();
                CallBackHideDestoyWindow();
            });
        }

        buttonClose.onClick.AddListener(() =>
        {
            CallBackHideDestoyWindow();
        });

        warningMessageObj.SetActive(false);

        if (IAP_Manager.initializationComplete)
        {
            EnableUI();
        }
        else
        {
            DisableUI();
            TryEnableUI();
            buttonCkeckInternet.onClick.AddListener(() =>
            {
                // Stays disabled until a failure branch in TryEnableUI enables it again, so taps
                // during a check start no second one.
                buttonCkeckInternet.interactable = false;
                TryEnableUI();
            });
        }
    }

    private void TryEnableUI()
    {
        Debug.Log("TryEnableTab");
        GeneralManager.ShowProcessingScreen();
        // Each of the three outcomes hides the processing screen shown above: ready, failed IAP
        // initialization, or no internet. The failures also show the warning and re-enable retry.
        InternetTools.CheckInternet((success) =>
        {
            if (success)
            {
                if (IAP_Manager.initializationComplete)
                {
                    warningMessageObj.SetActive(false);
                    GeneralManager.HideProcessingScreen();
                    EnableUI();
                    Debug.Log("all ready");
                }
                else
                {
                    Debug.Log("try init IAP");
                    IAP_Manager.TryInitializePurchasing((sucessInitIAP) =>
                    {
                        if (sucessInitIAP)
                        {
                            warningMessageObj.SetActive(false);
                            GeneralManager.HideProcessingScreen();
                            EnableUI();
                            Debug.Log("success init iap");
                        }
                        else
                        {
                            buttonCkeckInternet.interactable = true;
                            warningMessageObj.SetActive(true);
                            GeneralManager.HideProcessingScreen();
                            Debug.Log("fail init iap");
                        }
                    });
                    warningMessageObj.SetActive(true);
                }
            }
            else
            {
                buttonCkeckInternet.interactable = true;
                warningMessageObj.SetActive(true);
                GeneralManager.HideProcessingScreen();
                Debug.Log("failed inet");
            }
        });
    }

    private void EnableUI()
    {
        for (int i = 0; i < selledItems.Length; i++)
        {
            // The parent of each buy button is toggled, so its siblings show and hide with it.
            selledItems[i].buttonBuy.transform.parent.gameObject.SetActive(true);
        }
        UpdateTextOnButton();
    }

    private void UpdateTextOnButton()
    {
        for (int i = 0; i < selledItems.Length; i++)
        {
            selledItems[i].buttonBuy.UpdateText();
        }
    }

    private void DisableUI()
    {
        for (int i = 0; i < selledItems.Length; i++)
        {
            selledItems[i].buttonBuy.transform.parent.gameObject.SetActive(false);
        }
    }
}
