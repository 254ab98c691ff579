/*
 * Sets up Unity IAP with one non-consumable and three consumable products, and turns completed
 * store purchases into calls on IAPManager. OnStart builds the catalogue and calls
 * UnityPurchasing.Initialize with this object as listener. OnInitialized stores the controller and
 * extension provider in static fields, which every buy, restore and price lookup checks first. The
 * Buy methods pass a catalogue id to BuyProductID, the store reports back through ProcessPurchase
 * or OnPurchaseFailed, and ProcessPurchase grants the matching item. Until initialization
 * succeeds, purchases and restores only log, and price lookups return empty strings.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class Purchaser : MonoBehaviour ,IStoreListener
{
    /// <summary>
    /// Static, so all Purchaser instances share the store connection and it outlives the instance
    /// that set it up; both fields must be set for IsInitialized to return true.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    
    /// <summary>
    /// Catalogue ids used inside the game; each is mapped to a store-specific product id for each
    /// store below.
    /// </summary>
    private static string kProductIDNonConsumable1 = "nonconsumable1";
    private static string kProductIDConsumable1 = "consumable1";
    private static string kProductIDConsumable2 = "consumable2";
    private static string kProductIDConsumable3 = "consumable3";

    /// <summary>
    /// Product ids on the Apple App Store side. The non-consumable's id here differs from the
    /// Google Play one, so each store keeps its own entry.
    /// </summary>
    private static string kProductNameAppleNonConsumable1 = "noads1";
    private static string kProductNameAppleConsumable1 = "coin10000";
    private static string kProductNameAppleConsumable2 = "coin50000";
    private static string kProductNameAppleConsumable3 = "coin100000";

    private static string kProductNameGooglePlayNonConsumable1 = "noads";
    private static string kProductNameGooglePlayConsumable1 = "coin10000";
    private static string kProductNameGooglePlayConsumable2 = "coin50000";
    private static string kProductNameGooglePlayConsumable3 = "coin100000";
    public void OnStart()
    {
        // A failed initialization leaves the controller null, so a later OnStart tries again.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Each AddProduct ties one catalogue id and product type to its Apple and Google Play ids.
        // Consumables can be bought again and again, while the non-consumable is owned once.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(kProductIDNonConsumable1, ProductType.NonConsumable, new IDs
        {
            { kProductNameAppleNonConsumable1, AppleAppStore.Name },
            { kProductNameGooglePlayNonConsumable1, GooglePlay.Name }
        });
        builder.AddProduct(kProductIDConsumable1, ProductType.Consumable, new IDs
        {
            { kProductNameAppleConsumable1, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable1, GooglePlay.Name }
        });
        builder.AddProduct(kProductIDConsumable2, ProductType.Consumable, new IDs
        {
            { kProductNameAppleConsumable2, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable2, GooglePlay.Name }
        });
        builder.AddProduct(kProductIDConsumable3, ProductType.Consumable, new IDs
        {
            { kProductNameAppleConsumable3, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable3, GooglePlay.Name }
        });

        // This call is asynchronous, and the result arrives later through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyNonConsumable1()
    {
        BuyProductID(kProductIDNonConsumable1);
    }
    public void BuyConsumable1()
    {
        BuyProductID(kProductIDConsumable1);
    }
    public void BuyConsumable2()
    {
        BuyProductID(kProductIDConsumable2);
    }
    public void BuyConsumable3()
    {
        BuyProductID(kProductIDConsumable3);
    }

    /// <summary>
    /// Starts an asynchronous purchase only when the store is ready and the product exists and is
    /// available; every other case only logs, and the caller gets no result from this method.
    /// </summary>
    void BuyProductID(string productId)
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


    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is supported here only on Apple platforms. Restored items arrive through
        // ProcessPurchase, and the callback's result only reports whether the restore request ran.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) => {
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
    /// <summary>
    /// Linear search of all store products by catalogue id; returns null before initialization or
    /// for an unknown id.
    /// </summary>
    public Product GetProducts(string id)
    {
        if (m_StoreController == null)
            return null;

        for (int i = 0; i < m_StoreController.products.all.Length; i++)
        {
            if (m_StoreController.products.all[i].definition.id == id)
                return m_StoreController.products.all[i];
        }
        return null;
    }
    /// <summary>
    /// Returns the store-formatted price in local currency, or an empty string when the product is
    /// unknown or the store is not ready.
    /// </summary>
    public string GetProductsLocalizedPriceName(string id)
    {
        Product p = GetProducts(id);
        if (p == null)
            return string.Empty;

        return p.metadata.localizedPriceString;
    }


    /// <summary>
    /// Only logs: the static fields stay null, so purchases keep failing until OnStart or
    /// InitializePurchasing succeeds.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Matches the purchased product's catalogue id with ordinal, case-sensitive comparison and
    /// calls the IAPManager grant for it; an unrecognized id is only logged.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            IAPManager.Instance.OnPassNonConsumable1();
            // The non-consumable item has been successfully purchased, grant this item to the player.
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            IAPManager.Instance.OnPassConsumable1();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            IAPManager.Instance.OnPassConsumable2();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            IAPManager.Instance.OnPassConsumable3();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still
        // saving purchased products to the cloud, and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id rather than the catalogue id; no state changes and nothing is
        // granted.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
