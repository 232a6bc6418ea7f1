// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): events are recorded, not sent.
using System.Collections.Generic;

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
        /// <summary>Every event sent, oldest first.</summary>
        public static readonly List<string> Events = new List<string>();

        public static void NewDesignEvent(string eventName)
        {
            Events.Add(eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Events.Add(eventName + " " + eventValue);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Events.Add("business " + itemId + " " + amount + " " + currency);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            Events.Add(progressionStatus + " " + progression01 + " " + score);
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            Events.Add(severity + " " + message);
        }
    }
}
