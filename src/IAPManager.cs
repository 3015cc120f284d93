using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store's listener: initializes purchasing with the one "no ads" product and buys it. The store
/// handles live in StaticGeneralController, so a scene reload keeps them.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance { get; private set; }

    const string productNoAds = "noads";

    // Static, since the store goes on answering the listener it was initialized with after a reload.
    static Action purchaseSucceeded;
    static Action purchaseFailed;

    void Start()
    {
        Instance = this;

        if (StaticGeneralController.m_StoreController == null)
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(productNoAds, ProductType.NonConsumable);
            UnityPurchasing.Initialize(this, builder);
        }
    }

    public void BuyNoAds(Action onSuccess, Action onFail)
    {
        if (StaticGeneralController.m_StoreController == null)
        {
            onFail();
            return;
        }

        purchaseSucceeded = onSuccess;
        purchaseFailed = onFail;
        StaticGeneralController.m_StoreController.InitiatePurchase(productNoAds);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        StaticGeneralController.m_StoreController = controller;
        StaticGeneralController.m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    // A paid "no ads" is kept in NoAds, which AdManager reads to drop the banner and interstitial.
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        PlayerPrefs.SetString("NoAds", "true");
        purchaseSucceeded();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        purchaseFailed();
    }
}
