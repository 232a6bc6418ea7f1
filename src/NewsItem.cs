/*
 * Renders one news entry from a JSON node: caption, description in the current language, a
 * remotely loaded icon, and a button that opens the entry's market address.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using utils;

class NewsItem : ExtMonoBeh 
{
    private Text _caption;
    private Text _desc;
    private Image _icon;
    private string _marketUrl;

    private void Awake()
    {
        _caption = this.GetChild<Text>("txt_caption");
        _desc = this.GetChild<Text>("txt_desc");
        _icon = this.GetChild<Image>("icon");
        this.GetChild<Button>("btn_play").onClick.AddListener(OnPlayClick);
    }

    private void OnPlayClick()
    {
        Application.OpenURL(_marketUrl);
    }

    public void Setup(JSONNode data)
    {
        // The icon stays hidden until LoadIcon finishes.
        _icon.enabled = false;
        StartCoroutine(LoadIcon("http://news.example/" + data.GetKey("icon", string.Empty)));
        // Missing keys fall back to empty strings.
        _caption.text = data.GetKey("title", string.Empty);
        // Russian selects the "ru" description; every other language uses "en".
        if (Lang.Instance.CurLang == SystemLanguage.Russian)
        {
            _desc.text = data["desc"].GetKey("ru", string.Empty);
        }
        else
        {
            _desc.text = data["desc"].GetKey("en", string.Empty);
        }

        _marketUrl = data.GetKey("market", string.Empty);
    }

    private IEnumerator LoadIcon(string url)
    {
        var www = new WWW(url);
        // Waits until the download completes. The texture is read before Dispose and wrapped in a
        // sprite covering the whole image with a centred pivot.
        yield return www;
        var t = www.texture;
        www.Dispose();
        _icon.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
        _icon.enabled = true;
    }
}
