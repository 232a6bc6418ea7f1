// Stand-in for Unity Analytics (UnityEngine.Analytics): events are taken and sent nowhere.
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
        }

        public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
        }
    }
}
