using System;
using Newtonsoft.Json.Linq;

namespace utils
{
    /// <summary>
    /// A JSON value over Newtonsoft's JToken, with getters that fall back to a default.
    /// </summary>
    public class JSONNode
    {
        internal readonly JToken Token;

        internal JSONNode(JToken token)
        {
            Token = token;
        }

        public static JSONNode Parse(string text)
        {
            return Wrap(JToken.Parse(text));
        }

        /// <summary>
        /// Null for a JSON null (or no token), a JSONArray for an array.
        /// </summary>
        internal static JSONNode Wrap(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
                return null;
            var array = token as JArray;
            return array != null ? new JSONArray(array) : new JSONNode(token);
        }

        /// <summary>
        /// The member of that name, or null when there is none.
        /// </summary>
        public JSONNode this[string key]
        {
            get { return Wrap(Token[key]); }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public string GetKey(string key, string def)
        {
            var node = this[key];
            return node != null ? (string)node.Token : def;
        }

        public int GetInt(string key, int def)
        {
            var node = this[key];
            return node != null ? (int)node.Token : def;
        }

        public float GetFloat(string key, float def)
        {
            var node = this[key];
            return node != null ? (float)node.Token : def;
        }

        public bool GetBool(string key, bool def)
        {
            var node = this[key];
            return node != null ? (bool)node.Token : def;
        }

        /// <summary>
        /// The member read as the name of a T value; def when absent or not a name of T.
        /// </summary>
        public T GetEnum<T>(string key, T def) where T : struct
        {
            T val;
            return Enum.TryParse(GetKey(key, string.Empty), out val) ? val : def;
        }

        public JSONArray GetArray(string key)
        {
            return this[key] as JSONArray;
        }

        public void Add(string key, bool value)
        {
            Token[key] = value;
        }

        public void Add(string key, string value)
        {
            Token[key] = value;
        }

        public void Add(string key, int value)
        {
            Token[key] = value;
        }

        public void Add(string key, float value)
        {
            Token[key] = value;
        }

        public void Add(string key, JSONNode value)
        {
            Token[key] = value != null ? value.Token : JValue.CreateNull();
        }
    }
}
