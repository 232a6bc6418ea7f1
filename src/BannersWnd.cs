/*
 * Shows a list of news rows from a server answer stored in a static field. OnServerResponse keeps
 * the JSON, and each OnShow fills one cloned NewsItem per array element. Rows are cloned from a
 * hidden template row and reused on later shows.
 */
using System.Collections.Generic;
using utils;

public class BannersWnd : GuiScreen
{
    /// <summary>
    /// Static, so it is shared by every instance and stays set after the screen closes. OnShow
    /// reads it, and nothing here clears it.
    /// </summary>
    public static JSONNode Answer;
    private NewsItem _sample;
    private readonly List<NewsItem> _items = new List<NewsItem>();

    protected override void OnStart()
    {
        base.OnStart();
        _sample = this.GetChild<NewsItem>("item0");
        _sample.Visible = false;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // With no answer yet received, the rows keep whatever they showed before.
        if (Answer != null)
        {
            // The template is made visible while clones are made, so new rows start visible. It is
            // hidden again after the loop.
            _sample.Visible = true;
            var news = Answer.AsArray;
            for (var i = 0; i < news.Count; i++)
            {
                // A row is cloned only when the pool is shorter than the array. Example: 3 rows
                // pooled and 5 news entries means entries 3 and 4 get new clones.
                if (_items.Count <= i)
                {
                    var item = _sample.Clone<NewsItem>();
                    _items.Add(item);
                }

                _items[i].Setup(news[i]);
                _items[i].Visible = true;
            }

            // Rows left over from a longer list are hidden.
            for (var i = news.Count; i < _items.Count; i++)
            {
                _items[i].Visible = false;
            }

            _sample.Visible = false;
        }
    }

    public static void OnServerResponse(JSONNode data)
    {
        Answer = data;
    }
}
