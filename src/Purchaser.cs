/*
 * Sets up Unity IAP with five product IDs, each using the same string for the Apple App Store and
 * Google Play, and routes the purchase buttons to the store. Start calls InitializePurchasing,
 * which builds the catalogue and starts asynchronous initialization. OnInitialized later stores
 * the controller and extension provider; until then, buy and restore requests only log a failure.
 * A started purchase ends either in ProcessPurchase, which applies the no_ads unlock and saves to
 * the cloud, or in OnPurchaseFailed, which only logs.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : Singleton<Purchaser>, IStoreListener
{
    /// <summary>
    /// Static, so the store connection belongs to the class rather than one instance, and Start
    /// skips initialization once it is set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public const string productId1 = "coin40";
    public const string productId2 = "coin120";
    public const string productId3 = "coin350";
    public const string productId4 = "test_item";
    public const string productId5 = "no_ads";

    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized. If initialization fails they stay
        // null and this stays false.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // The coin products are registered as consumable and can be bought repeatedly, while
        // no_ads is non-consumable.
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);
        builder.AddProduct(productId1, ProductType.Consumable, new IDs
            {
                { productId1, AppleAppStore.Name },
                { productId1, GooglePlay.Name },
            });
        builder.AddProduct(productId2, ProductType.Consumable, new IDs
            {
                { productId2, AppleAppStore.Name },
                { productId2, GooglePlay.Name },
            });
        builder.AddProduct(productId3, ProductType.Consumable, new IDs
            {
                { productId3, AppleAppStore.Name },
                { productId3, GooglePlay.Name },
            });
        builder.AddProduct(productId4, ProductType.Consumable, new IDs
            {
                { productId4, AppleAppStore.Name },
                { productId4, GooglePlay.Name },
            });
        builder.AddProduct(productId5, ProductType.NonConsumable, new IDs
            {
                { productId5, AppleAppStore.Name },
                { productId5, GooglePlay.Name },
            });
        // Returns before initialization finishes; the outcome arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public void Coin1Buy()
    {
        BuyProductID(productId1);
    }

    public void Coin2Buy()
    {
        BuyProductID(productId2);
    }

    public void Coin3Buy()
    {
        BuyProductID(productId3);
    }

    public void NoAdsBuy()
    {
        BuyProductID(productId5);
    }

	/// <summary>
	/// Checks initialization, then that the product exists in the catalogue and is available,
	/// before starting the purchase. InitiatePurchase returns at once, and the result comes back
	/// through the listener callbacks. Any exception is logged, not rethrown.
	/// </summary>
	void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is only wired for iOS and macOS through IAppleExtensions. Restored
        // transactions come back through ProcessPurchase, where no_ads is applied again.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Returning Complete tells Unity IAP the purchase is handled, so it is not delivered again
    /// later.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {       
		Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        switch (args.purchasedProduct.definition.id)
        {
            case productId1:
                break;
            case productId2:
                break;
            case productId3:
                break;
            case productId4:
                break;
            case productId5:
                // Stores the ad-free flag as AdOff = 1 and saves PlayerPrefs at once, then
                // switches ads off for the running session.
                PlayerPrefs.SetInt ("AdOff", 1);
                PlayerPrefs.Save ();
                GPGSMng.GetInstance.AdmobOff ();
                break;
            default:
                break;
        }
        // Runs after every product, whichever case matched.
        GPGSMng.GetInstance.SaveToCloud ();

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
