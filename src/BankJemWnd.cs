/*
 * Shows the gem amounts for four packs and reports completed purchases. OnStart binds four text
 * fields, and OnShow fills them from the in-app data by sku. OnPurchaseComplete first hands the
 * product to DataLoader, then sends analytics events when the product has store metadata.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using GameAnalyticsSDK;
using utils;

class BankJemWnd : GuiScreen
{
    private readonly Text[] _rewards = new Text[4];


    protected override void OnStart()
    {
        base.OnStart();
        for (int i = 0; i < _rewards.Length; i++)
        {
            _rewards[i] = GetChild<Text>("txt_jem" + i);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        for (int i = 0; i < 4; i++)
        {
            // Index i maps to sku jem(i+1), so txt_jem0 shows the value of jem1.
            string sku = "jem" + (i + 1);
            int val = DataStorage.Inapps.Find(x => x.Sku == sku).Value;
            _rewards[i].text = "+" + val;
        }
    }

    public void OnPurchaseComplete(Product p)
    {
        DataLoader.Instance.OnPurchase(p);

        if (p.metadata != null)
        {
            // The receipt is JSON whose Payload field holds a second JSON string, and json and
            // signature are read from that inner object, falling back to empty.
            JSONNode root = JSON.Parse(p.receipt);
            JSONNode payload = JSON.Parse(root.GetKey("Payload", string.Empty));
            string json = payload.GetKey("json", string.Empty);
            string signature = payload.GetKey("signature", string.Empty);

            // The price goes to minor units with truncation: 0.99 times 100 gives 99.
            GameAnalytics.NewBusinessEventGooglePlay(p.metadata.isoCurrencyCode, (int)(new decimal(100) * p.metadata.localizedPrice), "inapp", p.definition.id,
                                                     "store", json, signature);
            Analytics.Transaction(p.definition.id, p.metadata.localizedPrice, p.metadata.isoCurrencyCode, json, signature);
        }
    }

    public void OnPurchaseFailed(Product p, PurchaseFailureReason reason)
    {
    }
}
