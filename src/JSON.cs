namespace utils
{
    /// <summary>
    /// Parses JSON text into a JSONNode.
    /// </summary>
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return JSONNode.Parse(text);
        }
    }
}
