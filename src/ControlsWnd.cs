/// <summary>
/// Lets the player pick left- or right-handed controls, backed by DataStorage.Player.IsLeft. On
/// show, the two toggles are set as opposites from that flag, and a change of the left toggle
/// stores its state. Any button click clears AskControll, saves, and then passes the click to the
/// base screen.
/// </summary>
public class ControlsWnd : GuiScreen
{
    ExToggle _left;
    ExToggle _right;

    protected override void OnStart()
    {
        base.OnStart();
        _left = GetChild<ExToggle>("btn_control_left");
        _left.OnChange += OnControlChange;
        _right = GetChild<ExToggle>("btn_control_right");
        _right.OnChange += OnControlChange;
    }

    void OnControlChange(ExToggle toggle)
    {
        if (toggle == _left)
        {
            DataStorage.Player.IsLeft = _left.IsOn;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        UpdateToggles();
    }

    private void UpdateToggles()
    {
        _left.IsOn = DataStorage.Player.IsLeft;
        _right.IsOn = !DataStorage.Player.IsLeft;
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        DataStorage.Player.AskControll = false;
        Saver.DoSave();
        base.OnBtnClick(btn, action);
    }
}
