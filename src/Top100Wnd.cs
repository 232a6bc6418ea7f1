/*
 * Leaderboard of FacebookData.Users that fades in on show, highlights the local player's row and
 * scrolls to it. OnShow sets the admin flag, runs Refresh, fades the panel, sets the Facebook
 * buttons, and starts a CmdLogin with Refresh as its callback. Refresh sorts the users, fills a
 * pool of MenuPlayerItem rows, and moves the separate _player row on top of the matching entry. A
 * successful login from this screen runs OnShow again.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

internal class Top100Wnd : GuiScreen
{
    private MenuPlayerItem _sample;
    private MenuPlayerItem _player;
    private GridLayoutGroup _grid;
    private ScrollRect _scroller;
    private CanvasGroup _group;
    private ExtMonoBeh _logout;
    private Button _login;
    private Image _black;
    private CanvasGroup _content;

    /// <summary>
    /// True only when the player's Vid equals one of three fixed ids. It is passed to each row's
    /// Setup.
    /// </summary>
    private bool _isAdmin;

    private readonly List<MenuPlayerItem> _pool = new List<MenuPlayerItem>(100);

    protected override void OnStart()
    {
        base.OnStart();

        _sample = GetChild<MenuPlayerItem>("player");
        _player = GetChild<MenuPlayerItem>("player_select");
        _group = GetChild<CanvasGroup>("fon");
        _logout = GetChild<ExtMonoBeh>("btn_facebook_logout");
        _login = GetChild<Button>("btn_facebook");
        _black = GetChild<Image>("black");
        _grid = GetChild<GridLayoutGroup>("content");
        _scroller = GetChild<ScrollRect>("fon");
        _content = GetChild<CanvasGroup>("content");
    }

    protected override void OnShow()
    {
        base.OnShow();

        _isAdmin = DataStorage.Player.Vid == "100000000000001" || DataStorage.Player.Vid == "100000000000002"|| DataStorage.Player.Vid == "100000000000003";
        
        Refresh();

        _group.alpha = 0.0f;
        // Alpha starts at 0 and goes to 1 over 0.6 of a time unit.
        new TweenFade(0.6f, _group, 1.0f).DoAlive();

        _logout.Visible = FB.IsLoggedIn;
        _login.gameObject.SetActive(!FB.IsLoggedIn && FB.IsInitialized);
        _black.gameObject.SetActive(_login.gameObject.activeSelf);
        // Without a login, a black overlay and 40% content alpha show the list dimmed behind the
        // login button.
        _content.alpha = _login.gameObject.activeSelf ? 0.4f : 1f;

        new CmdLogin(Refresh).DoIt();
    }

    private void Refresh()
    {
        FacebookData.DoSort();

        // Hidden first, so it stays hidden when the player is not in the list.
        _player.Visible = false;
        var count = FacebookData.Users.Count;
        Helper.ResizePool(_pool, _sample, count);
        for (var i = 0; i < count; i++)
        {
            _pool[i].Setup(i, _isAdmin);
            _pool[i].SetColor(0);
            if (FacebookData.Users[i].Vid == DataStorage.Player.Vid)
            {
                ShowItem(i);
                _player.Visible = true;
                _player.Setup(i, _isAdmin);
                // The highlighted row is parented to the matching pool row at its origin, and that
                // row hides its own content, so the player appears once and in place.
                _player.transform.SetParent(_pool[i].transform, false);
                _player.transform.localPosition = Vector3.zero;
                _pool[i].HideContent(true);
            }
        }
    }

    private void ShowItem(int idx)
    {
        _pool[idx].SetColor(1);

        // The height of one row including spacing. visibleSize is how many rows fit in half the
        // viewport.
        var size = _grid.cellSize.y + _grid.spacing.y;
        var rt = _grid.transform.parent.GetComponent<RectTransform>();
        var visibleSize = rt.rect.height * 0.5f / size;

        float nPos = 1;
        // Rows within the first half screen keep the scroll at the top. Example: rows of 110, a
        // viewport of 660 and 50 users give visibleSize 3, and idx 10 gives 1 - 7.5/44 ≈ 0.83.
        if (idx > visibleSize)
            nPos = 1 - (idx - visibleSize + 0.5f)/(FacebookData.Users.Count - visibleSize*2);

        // The value is clamped at 0, the bottom of the scroll range.
        if (nPos < 0) nPos = 0;

        _scroller.verticalNormalizedPosition = nPos;
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_facebook") {
            var permissions = new List<string>{"public_profile"};
            FB.LogInWithReadPermissions(permissions, OnLoginFacebook);
        } else
        if (btn == "btn_facebook_logout") {
            FB.LogOut();
            // After logout the screen switches back rather than redrawing the list.
            DelayedSwitch("_back_");
        } else
        if (btn == "btn_share") {
            Helper.ShareScreen();
        } else
        {
            base.OnBtnClick(btn, action);
        }
    }

    void OnLoginFacebook(ILoginResult result)
    {
        Helper.Log(result.RawResult);

        if (FB.IsLoggedIn)
        {
            DataStorage.Player.Vid = result.AccessToken.UserId;

            Helper.Log(DataStorage.Player.Vid);
            // Same merge as the options screen: a lower remote score is overwritten with the local
            // best, then the scores are synced.
            FacebookData.LoadUserInfo(DataStorage.Player.Vid, x =>
            {
                if (!string.IsNullOrEmpty(x.Name))
                {
                    DataStorage.Player.SetName(x.Name);
                    Saver.DoSave();
                }

                var sc = DataStorage.Player.GetScoresForTop();
                if (x.Scores < sc.Scores)
                {
                    x.Scores = sc.Scores;
                    x.Looses = sc.Loose;
                    x.Coins = sc.Coins;
                    x.Blocks = sc.Blocks;
                }
                DataStorage.Player.SyncScores();
            });

            Saver.DoSave();
        }

        _login.gameObject.SetActive(!FB.IsLoggedIn && FB.IsInitialized);
        _black.gameObject.SetActive(_login.gameObject.activeSelf);
        _content.alpha = _login.gameObject.activeSelf ? 0.4f : 1f;
        _logout.Visible = FB.IsLoggedIn;

        if (FB.IsLoggedIn)
            OnShow();
    }
}
