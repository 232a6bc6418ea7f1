// Stand-in for the Facebook SDK (Facebook.Unity): one local user, whose id and name are in Resources/settings.json.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; internal set; }
    }

    public static class FB
    {
        private class Result : ILoginResult, IGraphResult
        {
            public string RawResult { get; set; }
            public AccessToken AccessToken { get; set; }
            public IDictionary<string, object> ResultDictionary { get; set; }
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp()
        {
        }

        /// <summary>Signs in the local user at once.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var user = LocalUser();
            AccessToken.CurrentAccessToken = new AccessToken { UserId = (string)user["id"] };
            user["access_token"] = "local";
            callback(new Result { RawResult = JsonConvert.SerializeObject(user), AccessToken = AccessToken.CurrentAccessToken });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>A Graph API request: every query is answered with the signed-in user's id and name.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var user = LocalUser();
            callback(new Result { RawResult = JsonConvert.SerializeObject(user), ResultDictionary = user });
        }

        private static Dictionary<string, object> LocalUser()
        {
            var settings = JObject.Parse(Resources.Load<TextAsset>("settings").text);
            return new Dictionary<string, object> { { "id", (string)settings["fb_user_id"] }, { "name", (string)settings["fb_user_name"] } };
        }
    }
}
