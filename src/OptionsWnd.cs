/*
 * Settings screen that shows and flips music, sound and notification options, and handles Facebook
 * login and logout. OnStart looks up the child widgets once. Every change writes Options, saves,
 * and redraws through OnShow, which calls UpdateStates. UpdateStates is the single place that
 * reads Options, the Facebook state and the player data back into the widgets.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

internal class OptionsWnd : GuiScreen
{
    private Button _musicOn;
    private Button _musicOff;
    private Button _soundOn;
    private Button _soundOff;
    private ExToggle _notifs;

    private Animatroller _logout;
    private Animatroller _login;

    private Text _lang;
    private Image _flag;

    private Image _hardcore;
    private Image _buttons;

    private InappButton _advOff;

    protected override void OnStart()
    {
        base.OnStart();

        _musicOn = GetChild<Button>("music_on");
        _musicOff = GetChild<Button>("music_off");
        _soundOn = GetChild<Button>("sound_on");
        _soundOff = GetChild<Button>("sound_off");
        _notifs = GetChild<ExToggle>("notification");
        _lang = GetChild<Text>("txt_lang");
        _logout = GetChild<Animatroller>("btn_fb_logout");
        _login = GetChild<Animatroller>("btn_fb_login");

        // Subscribed once here, so OnNotifSwitch runs each time the toggle reports a change.
        _notifs.OnChange += OnNotifSwitch;

        _flag = GetChild<Image>("flag_en");

        _hardcore = GetChild<Image>("control_free");
        _buttons = GetChild<Image>("control_button");

        _advOff = GetChild<InappButton>("btn_add_remove");
    }

    private void OnNotifSwitch(ExToggle togle)
    {
        // The flag flips only when the toggle and the stored value differ. If UpdateStates writing
        // IsOn back raises OnChange again, the values already match, so nothing is saved twice.
        if (togle.IsOn != Options.Instance.NotifsOn)
        {
            Options.Instance.NotifsOn = !Options.Instance.NotifsOn;
            Saver.DoSave();
            OnShow();
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        UpdateStates();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_fb_login")
        {
            var permissions = new List<string> { "public_profile" };
            // The result arrives later in OnLoginFacebook; nothing on screen changes until then.
            FB.LogInWithReadPermissions(permissions, OnLoginFacebook);
        } else
        if (btn == "btn_fb_logout")
        {
            FB.LogOut();
            // Only the two buttons are swapped here; the rest of the screen is not redrawn.
            _logout.Visible = false;
            _login.Visible = true;
        } else
        if (btn == "music_on" || btn == "music_off")
        {
            Options.Instance.MusicOn = !Options.Instance.MusicOn;
            Saver.DoSave();
            OnShow();
            ((MenuContext)ScreenManager.CurManager).SwitchMusic(true);
        } else
        if (btn == "sound_on" || btn == "sound_off")
        {
            Options.Instance.SoundsOn = !Options.Instance.SoundsOn;
            Saver.DoSave();
            OnShow();
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    private void OnLoginFacebook(ILoginResult result)
    {
        Helper.Log(result.RawResult);

        // A failed or cancelled login skips this block but still reaches UpdateStates below, so
        // the login button stays available.
        if (FB.IsLoggedIn)
        {
            DataStorage.Player.Vid = result.AccessToken.UserId;
            
            Helper.Log(DataStorage.Player.Vid);
            // The callback may run after the save at the end of this block. That is why it saves
            // again itself when it sets the name.
            FacebookData.LoadUserInfo(DataStorage.Player.Vid, x =>
            {
                if (!string.IsNullOrEmpty(x.Name))
                {
                    DataStorage.Player.SetName(x.Name);
                    Saver.DoSave();
                }

                var sc = DataStorage.Player.GetScoresForTop();
                // If the loaded entry x has fewer points than the local best, x takes the local
                // scores, losses, coins and blocks. Example: remote 120 and local 300 makes x 300.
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

        UpdateStates();
    }

    public void UpdateStates()
    {
        _lang.text = Lang.Get(Lang.Instance.CurLang.ToString());
        _flag.sprite = ResStorage.GetSprite("Flags/" + Lang.Instance.CurLang);

        _musicOn.gameObject.SetActive(Options.Instance.MusicOn);
        _musicOff.gameObject.SetActive(!Options.Instance.MusicOn);

        _soundOn.gameObject.SetActive(Options.Instance.SoundsOn);
        _soundOff.gameObject.SetActive(!Options.Instance.SoundsOn);

        _notifs.IsOn = Options.Instance.NotifsOn;

        _logout.Visible = FB.IsLoggedIn;
        // The login button needs the SDK to be initialized. Before then, neither Facebook button
        // is visible.
        _login.Visible = !FB.IsLoggedIn && FB.IsInitialized;

        // IsLeft picks which of the two control images is shown; exactly one is active.
        _hardcore.gameObject.SetActive(DataStorage.Player.IsLeft);
        _buttons.gameObject.SetActive(!DataStorage.Player.IsLeft);

        _advOff.Visible = !DataStorage.Player.OffAdv;
    }
}
