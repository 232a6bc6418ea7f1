/*
 * Displays one Facebook leaderboard row by index into FacebookData.Users: name, score, place,
 * avatar and, for admins, extra counters. Setup binds the row and fills it at once. Update then
 * re-reads the entry every frame, so later changes to the list show up.
 */
using UnityEngine;
using UnityEngine.UI;

class MenuPlayerItem : ExtMonoBeh
{
    private Image _avatar;
    private Text _name;
    private Text _score;
    private Text _place;
    private Image _select;
    private Text _admin;
    private Image _fon;

    private FacebookUserData _user;
    private bool _isAdmin;
    private int _idx = -1;

    private void Awake()
    {
        _avatar = this.GetChild<Image>("avatar");
        _name = this.GetChild<Text>("txt_name");
        _score = this.GetChild<Text>("txt_rating");
        _place = this.GetChild<Text>("txt_num");
        _select = this.GetChild<Image>("select");
        _admin = this.GetChild<Text>("txt_info");
        _fon = this.GetChild<Image>("fon");
    }

    public void Setup(int idx, bool isAdmin)
    {
        // Clearing first keeps stale text from a previous binding when the index has no user yet.
        _name.text = string.Empty;
        _admin.text = string.Empty;
        HideContent(false);
        if (_score != null)
        {
            _score.text = string.Empty;
        }
        _idx = idx;
        _isAdmin = isAdmin;
        if (FacebookData.Users.Count > idx)
        {
            _user = FacebookData.Users[idx];
            _name.text = _user.Name;
            if (_score != null)
            {
                _score.text = _user.Scores.ToString();
                if (_isAdmin)
                {
                    // The admin line joins looses, coins and blocks with colons, and appears only
                    // on layouts that have a score text.
                    _admin.text = _user.Looses + ":" + _user.Coins + ":" + _user.Blocks;
                }
            }
            Update();
        }
        else
        {
            _user = null;
        }
        if (_place != null)
        {
            // The place is 1-based, so index 0 shows 1.
            _place.text = (idx + 1).ToString();
        }
    }

    private void Update()
    {
        if (_user != null)
        {
            _user = FacebookData.Users[_idx];
            if (_user.IsActive)
            {
                _name.text = _user.Name;
                if (_score != null)
                {
                    _score.text = _user.Scores.ToString();
                    if (_isAdmin)
                    {
                        _admin.text = _user.Looses + ":" + _user.Coins + ":" + _user.Blocks;
                    }
                }
                if (_user.Avatar != null)
                {
                    _avatar.sprite = _user.Avatar;
                }
            }
            else
            {
                // An inactive entry is not drawn; instead it is passed to its own Update with
                // null.
                _user.Update(null);
            }
        }
        else if (_idx >= 0 && FacebookData.Users.Count > _idx)
        {
            // A row bound before its user existed picks the user up once the list grows, and draws
            // it on the next frame.
            _user = FacebookData.Users[_idx];
        }
    }

    public void SetColor(int idx)
    {
        if (_select != null)
        {
            // The highlight is on for any index above 0 and off for 0.
            _select.enabled = idx > 0;
        }
    }

    public void HideContent(bool hide)
    {
        _fon.gameObject.SetActive(!hide);
    }
}
