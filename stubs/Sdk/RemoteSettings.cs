// Stand-in for Unity Remote Settings: no remote values, so every lookup gives its default.
using System;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public static event Action Updated;

        public static void CallOnUpdate()
        {
            if (Updated != null)
            {
                Updated();
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            return defaultValue;
        }
    }
}
