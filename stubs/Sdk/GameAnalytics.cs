// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): events are taken and sent nowhere.
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Complete
    }

    public enum GAErrorSeverity
    {
        Undefined,
        Error
    }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
        }
    }
}
