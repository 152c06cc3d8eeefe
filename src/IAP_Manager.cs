using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Initialises the store once; the IAP buttons make the purchases themselves.
/// </summary>
public static class IAP_Manager
{
    public static bool initializationComplete { get; private set; }

    /// <summary>
    /// Callers waiting for the initialisation in progress; all get its result.
    /// </summary>
    static Action<bool> onInitializationResult;
    static bool isInitializing;

    /// <summary>
    /// Answers true at once when the store is ready; otherwise starts the initialisation (or joins
    /// the one in progress) and answers when the store does.
    /// </summary>
    public static void TryInitializePurchasing(Action<bool> callBack)
    {
        if (initializationComplete)
        {
            callBack(true);
            return;
        }

        onInitializationResult += callBack;
        if (isInitializing)
        {
            return;
        }

        isInitializing = true;
        UnityPurchasing.Initialize(new StoreListener(), ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()));
    }

    static void OnInitializationResult(bool success)
    {
        initializationComplete = success;
        isInitializing = false;

        Action<bool> callBacks = onInitializationResult;
        onInitializationResult = null;
        if (callBacks != null)
        {
            callBacks(success);
        }
    }

    class StoreListener : IStoreListener
    {
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("IAP initialized");
            OnInitializationResult(true);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("IAP initialization failed: " + error);
            OnInitializationResult(false);
        }
    }
}
