/*
 * Generic message box whose text and buttons depend on ShowTag. It shows either an achievement
 * notice with OK, or a speed-up question with Yes and No. Callbacks given through SetCallbacks run
 * after the box has returned to the previous screen.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class MsgWnd : GuiScreen
{
    private Text _title;
    private Text _msg;

    private GameObject _btnYes;
    private GameObject _btnNo;
    private GameObject _btnOk;

    private UnityAction _onOk;
    private UnityAction _onCancel;

    public MsgWnd()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();

        _title = this.GetChild<Text>("txt_ribbon");
        _msg = this.GetChild<Text>("txt_desc");

        _btnYes = this.GetChild<Button>("btn_yes").gameObject;
        _btnNo = this.GetChild<Button>("btn_no").gameObject;
        _btnOk = this.GetChild<Button>("btn_ok").gameObject;
    }

    protected override void OnShow()
    {
        base.OnShow();

        // Callbacks are cleared on every show, so SetCallbacks has to be called after the box is
        // shown, or the callbacks are lost.
        _onOk = null;
        _onCancel = null;

        _btnYes.SetActive(false);
        _btnNo.SetActive(false);
        _btnOk.SetActive(false);

        // Any other tag leaves all three buttons hidden and the message text unchanged.
        if (ShowTag == "cur_achiev")
        {
            LevelModel lvl = GameData.LevelData;

            _msg.text = string.Format(Lang.Get("achiev_" + lvl.Achiev), lvl.AchievVal);

            _btnOk.SetActive(true);
        }
        else if (ShowTag == "txt_speedup")
        {
            _msg.text = Lang.Get(ShowTag);
            _btnYes.SetActive(true);
            _btnNo.SetActive(true);
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_ok")
        {
            Manager.MoveScreenBack(string.Empty);

            if (_onOk != null)
                _onOk();
        }
        else if (btn == "btn_yes")
        {
            Manager.MoveScreenBack(string.Empty);

            if (_onOk != null)
                _onOk();
        }
        else
        {
            // Every other button, No included, goes through the base handler first and then runs
            // the cancel callback.
            base.OnBtnClick(btn, action);

            if (_onCancel != null)
                _onCancel();
        }
    }

    public void SetCallbacks(UnityAction onOk, UnityAction onCancel)
    {
        _onOk = onOk;
        _onCancel = onCancel;
    }
}
