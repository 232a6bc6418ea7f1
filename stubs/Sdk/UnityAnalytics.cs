// Stand-in for Unity Analytics (UnityEngine.Analytics): events are recorded, not sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Every event sent, oldest first.</summary>
        public static readonly List<string> Events = new List<string>();

        public static void CustomEvent(string customEventName)
        {
            Events.Add(customEventName);
        }

        public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Events.Add("transaction " + productId + " " + amount + " " + currency);
        }
    }
}
