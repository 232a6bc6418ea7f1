/*
 * Wraps a Newtonsoft JArray for the JSONNode API. Each index read builds a new wrapper, and a JSON
 * null comes back as null. Adding a null node stores a JSON null, so Count still grows.
 */
using Newtonsoft.Json.Linq;

namespace utils
{
    /// <summary>
    /// A JSON array; its items are null for JSON nulls.
    /// </summary>
    public class JSONArray : JSONNode
    {
        public JSONArray() : this(new JArray())
        {
        }

        internal JSONArray(JArray array) : base(array)
        {
        }

        public int Count
        {
            get { return ((JArray)Token).Count; }
        }

        public JSONNode this[int index]
        {
            get { return Wrap(Token[index]); }
        }

        public void Add(JSONNode item)
        {
            ((JArray)Token).Add(item != null ? item.Token : JValue.CreateNull());
        }
    }
}
