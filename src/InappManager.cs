/*
 * Reading Instance builds the store catalogue, with every entry of DataStorage.Inapps as a
 * consumable plus one non-consumable, and passes this listener to UnityPurchasing. The store later
 * calls OnInitialized, which keeps the controller that Buy needs. ProcessPurchase hands each
 * completed product to the OnPurchase subscribers. Initialisation and purchase failures are only
 * logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store listener: buys store SKUs; OnPurchase is raised for each purchase the store completes.
/// Created on first read of Instance, which initialises the store once.
/// </summary>
internal class InappManager : IStoreListener
{
    private static InappManager _instance;

    private IStoreController _controller;

    public static InappManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // _instance is set before Initialize, so the store receives the listener that
                // Instance returns, and later reads skip the configuration.
                _instance = new InappManager();
                var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                foreach (var inapp in DataStorage.Inapps)
                {
                    builder.AddProduct(inapp.Sku, ProductType.Consumable);
                }
                builder.AddProduct("remove_ads", ProductType.NonConsumable);
                UnityPurchasing.Initialize(_instance, builder);
            }
            return _instance;
        }
    }

    public event Action<Product> OnPurchase;

    public void Buy(string sku)
    {
        // The controller is null until OnInitialized runs, and stays null if initialisation
        // failed, so a Buy in that time is dropped without any notice.
        if (_controller != null)
        {
            _controller.InitiatePurchase(sku);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialisation failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (OnPurchase != null)
        {
            OnPurchase(e.purchasedProduct);
        }
        // Complete is returned even when nobody is subscribed, so the store does not keep the
        // purchase pending.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product p, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + p.definition.id + " failed: " + reason);
    }
}
