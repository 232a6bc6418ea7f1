// Stand-in for the GameOfWhales SDK (purchase verification): verifies only transactions the billing stand-in completed.
using System;
using UnityEngine.Purchasing;

public class GameOfWhales
{
    public static GameOfWhales Instance { get; private set; }

    public event Action<string, string> OnPurchaseVerified;

    public static string GetCurrentStore()
    {
        return "GooglePlay";
    }

    public static void Init(string store)
    {
        Instance = new GameOfWhales();
    }

    public void InAppPurchased(string sku, float price, string currency, string transactionId, string receipt)
    {
        if (OnPurchaseVerified != null)
        {
            OnPurchaseVerified(transactionId, StandinStore.IsCompleted(transactionId) ? "legal" : "illegal");
        }
    }
}
