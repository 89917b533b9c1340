using System;
using System.Collections.Generic;

/// <summary>
/// In-app purchase facade over ValvirelHelper/ValvirelPurchase; the screens set the result handlers.
/// </summary>
public class IAP
{
    static IAP ins;
    public static IAP Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new IAP();
            }
            return ins;
        }
    }

    List<InAppConfig> products = new List<InAppConfig>();
    Action<string> onPurchasedSuccess;
    Action<string> onPurchasedFailed;

    public void init(List<InAppConfig> products)
    {
        this.products = products;
        ValvirelHelper.instance.InitSdk(OnPurchasedSuccess, OnPurchasedFailed);
    }

    /// <summary>
    /// A product not given to init, or a pay layer that was never set up (offline at start), fails at once.
    /// </summary>
    public void BuyProduct(string productId)
    {
        InAppConfig product = products.Find(p => p.abstractProductID == productId);
        ValvirelPurchase valvirel = ValvirelHelper.instance.valvirel;
        if (product == null || valvirel == null)
        {
            OnPurchasedFailed(productId);
            return;
        }
        valvirel.Pay(product.storeAbstractID);
    }

    public void setOnPurchasedSuccess(Action<string> a)
    {
        onPurchasedSuccess = a;
    }

    public void setOnPurchasedFailed(Action<string> a)
    {
        onPurchasedFailed = a;
    }

    void OnPurchasedSuccess(string productId)
    {
        if (onPurchasedSuccess != null)
        {
            onPurchasedSuccess(productId);
        }
    }

    void OnPurchasedFailed(string productId)
    {
        if (onPurchasedFailed != null)
        {
            onPurchasedFailed(productId);
        }
    }
}
