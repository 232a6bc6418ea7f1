/*
 * Shows another game's icon and, on click, logs an analytics event and opens that game's URL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

class OtherGameItem : ExtMonoBeh 
{
    private Image _icon;
    private OtherGame _game;

    private void Awake() 
    {
        _icon = this.GetChild<Image>("ico_game");
        GetComponentInChildren<Button>().onClick.AddListener(() => 
        {
            // _game is read at click time, so the latest Setup decides the target.
            Analytics.CustomEvent("other_click:" + _game.Name);
            Application.OpenURL(_game.Url);
        });
    }

    public void Setup(OtherGame game)
    {
        _game = game;
        Update();
    }

    private void Update()
    {
        if (_icon != null)
        {
            // The icon is refreshed every frame, so one assigned later appears. With no game or no
            // icon, the image is hidden.
            _icon.sprite = _game != null ? _game.Icon : null;
            _icon.enabled = _game != null && _game.Icon != null;
        }
    }
}
