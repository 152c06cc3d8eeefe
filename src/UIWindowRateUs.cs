/*
 * Asks the player to rate the app. The star buttons only change which stars are drawn; Yes opens
 * the store page for the current platform and closes the window, and No just closes it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowRateUs : UIWindow
{
    public Button buttonYes;
    public Button buttonNot;
    public Button[] buttonsStar;
    /// <summary>
    /// This is a deferred LINQ query, so each ElementAt call runs Select and GetComponent over
    /// buttonsStar again.
    /// </summary>
    IEnumerable<Image> imagesStar;
    public Sprite spriteDisabledStar;
    public Sprite spriteEnabledStar;

    [Header("StorePage Links")]
    [SerializeField]
    string m_AppStoreAppUrl = string.Empty;
    [SerializeField]
    string m_GooglePlayAppUrl = string.Empty;

    string StorePageAppUrl 
    {
        get 
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android: return m_GooglePlayAppUrl;
                case RuntimePlatform.IPhonePlayer: return m_AppStoreAppUrl;
                default: return string.Empty;
            }
        }
    }

    void Awake()
    {
        imagesStar = buttonsStar.Select(a => a.GetComponent<Image>());
        // Starts with stars 0 to 4 lit; with five star buttons that is the full row.
        OnClickStar(4); 
    }

    protected override void Start()
    {
        base.Start();

        for (int i = 0; i < buttonsStar.Length; i++)
        {
            // A copy of the loop variable, so each listener passes its own index.
            int index = i;
            buttonsStar[i].onClick.AddListener(() =>
            {
                OnClickStar(index);
            });
        }
        
        buttonYes.onClick.AddListener(() =>
        {
            Application.OpenURL(StorePageAppUrl);
            CallBackHideDestoyWindow();
        });

        buttonNot.onClick.AddListener(() =>
        {
            CallBackHideDestoyWindow();
        });
    }

    void OnClickStar(int indexStar)
    {
        for (int i = 0; i < buttonsStar.Length; i++)
        {
            // Stars up to and including indexStar are lit: clicking index 2 lights stars 0, 1 and
            // 2 and dims the rest.
            imagesStar.ElementAt(i).sprite = i > indexStar ? spriteDisabledStar : spriteEnabledStar;
        }
    }
}
