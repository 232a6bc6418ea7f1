using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The game's texts in the current language, read from the TextAsset "lang": one object per
/// SystemLanguage name, each mapping text keys to texts.
/// </summary>
class Lang
{
    public static Lang Instance { get; private set; }

    public SystemLanguage CurLang { get; private set; }

    private JObject _tables;
    private JObject _texts;

    public Lang()
    {
        Instance = this;
    }

    public void Load()
    {
        _tables = JObject.Parse(Resources.Load<TextAsset>("lang").text);
    }

    /// <summary>
    /// A language with no table falls back to English.
    /// </summary>
    public void SetLang(SystemLanguage lang)
    {
        if (_tables[lang.ToString()] == null)
            lang = SystemLanguage.English;
        CurLang = lang;
        _texts = (JObject)_tables[lang.ToString()];
    }

    /// <summary>
    /// The text for key in the current language, or the key itself when there is none.
    /// </summary>
    public static string Get(string key)
    {
        var text = Instance._texts != null ? Instance._texts[key] : null;
        return text != null ? (string)text : key;
    }
}
