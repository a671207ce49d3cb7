/*
 * Wraps Unity IAP. init builds a purchasing configuration from ProductConfig entries, and
 * UnityPurchasing later calls back OnInitialized or OnInitializeFailed on this listener. Callers
 * register their success and failure actions first, and each setter replaces the action set before
 * it. Once the store controller is held, BuyProduct starts a purchase. The outcome reaches
 * onPurchasedSuccess through ProcessPurchase, or onPurchasedFailed through OnPurchaseFailed. Awake
 * makes the latest instance Ins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAP : MonoBehaviour, IStoreListener
{
    static IAP ins;
    public static IAP Ins { get { return ins; } }

    IStoreController controller;
    bool isIniting;
    Action actionOnInitSuccess;
    Action<InitializationFailureReason> onInitFailed;
    Action<Product> onPurchasedSuccess;
    Action<PurchaseFailureReason> onPurchasedFailed;

    [Serializable]
    class SkuDetails
    {
        public string productId;
        public string type;
    }

    void Awake()
    {
        ins = this;
    }

    public void init(List<ProductConfig> products)
    {
        // A call while an init is pending, or after one has succeeded, is ignored, so that earlier
        // call's product list stays.
        if (isIniting || controller != null)
        {
            return;
        }
        isIniting = true;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var product in products)
        {
            builder.AddProduct(product.abstractProductID, product.type, product.storeIDs);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public bool getIsInited()
    {
        return controller != null;
    }

    public bool IsIniting()
    {
        return isIniting;
    }

    public void SetActionOnInitSuccess(Action action)
    {
        actionOnInitSuccess = action;
    }

    public void setOnInitFailed(Action<InitializationFailureReason> onFailed)
    {
        onInitFailed = onFailed;
    }

    public void setOnPurchasedSuccess(Action<Product> onSuccess)
    {
        onPurchasedSuccess = onSuccess;
    }

    public void setOnPurchasedFailed(Action<PurchaseFailureReason> onFailed)
    {
        onPurchasedFailed = onFailed;
    }

    public void BuyProduct(string abstractProductID)
    {
        if (controller == null)
        {
            // With no controller the failure is reported at once, through the same callback, with
            // a null product.
            OnPurchaseFailed(null, PurchaseFailureReason.PurchasingUnavailable);
            return;
        }
        controller.InitiatePurchase(abstractProductID);
    }

    public string ContructSKUForAndroid(Product product, string itemType)
    {
        var sku = new SkuDetails();
        // JsonUtility writes an object with productId (the store-specific id) and type fields.
        sku.productId = product.definition.storeSpecificId;
        sku.type = itemType;
        return JsonUtility.ToJson(sku);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        isIniting = false;
        // The action is taken and cleared before it runs, so each registration fires at most once.
        // A failed init also drops it.
        var action = actionOnInitSuccess;
        actionOnInitSuccess = null;
        if (action != null)
        {
            action();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        isIniting = false;
        actionOnInitSuccess = null;
        if (onInitFailed != null)
        {
            onInitFailed(error);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (onPurchasedSuccess != null)
        {
            onPurchasedSuccess(e.purchasedProduct);
        }
        // Returning Complete tells Unity IAP the transaction is finished; no pending purchase is
        // kept.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        if (onPurchasedFailed != null)
        {
            onPurchasedFailed(reason);
        }
    }
}
