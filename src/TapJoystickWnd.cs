/*
 * Tutorial screen that hides its next button for 3.5 seconds after each show. OnShow also clears
 * the player's ShowTapJoy flag, saves, and hides the ad banner.
 */
using UnityEngine;
using UnityEngine.UI;

internal class TapJoystickWnd : GuiScreen    
{
    private GameObject _btnNext;
    private float _hideTimer;

    protected override void OnStart()
    {
        base.OnStart();

        _btnNext = GetChild<Button>("btn_next").gameObject;
    }

    protected override void OnShow()
    {
        base.OnShow();

        _hideTimer = 3.5f;
        _btnNext.SetActive(false);
        DataStorage.Player.ShowTapJoy = false;
        Saver.DoSave();
        AdsManager.HideBanner();
    }

    private void Update()
    {
        _hideTimer -= Time.deltaTime;
        // The button turns on once the timer drops below zero. For example, at 60 fps that takes
        // about 210 frames.
        _btnNext.SetActive(_hideTimer < 0);
    }
}
