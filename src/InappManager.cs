using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys store SKUs; OnPurchase is raised for each purchase the store completes. Created on first read
/// of Instance.
/// </summary>
internal class InappManager
{
    private static InappManager _instance;

    public static InappManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new InappManager();
            }
            return _instance;
        }
    }

    public event Action<Product> OnPurchase;

    public void Buy(string sku)
    {
        StandinStore.Purchase(sku, OnPurchaseComplete, OnPurchaseFailed);
    }

    private void OnPurchaseComplete(Product p)
    {
        if (OnPurchase != null)
        {
            OnPurchase(p);
        }
    }

    private void OnPurchaseFailed(Product p, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + p.definition.id + " failed: " + reason);
    }
}
