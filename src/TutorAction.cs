/*
 * Runs one tutorial step built from a JSON config. It shows the step's message and arrow on a
 * talking-head screen, switching to that screen first if the current screen is not one. A step
 * with an empty message ends at once: it may mark a tutorial as done and then moves back one
 * screen. Completion is kept in a static flag that all instances share.
 */
using UnityEngine;
using utils;

internal class TutorAction
{
    private readonly bool _left;
    private readonly string _msg;
    private readonly string _arrow;
    private readonly string _arrowSide;
    private readonly int _dist;

    private TalkingHeadWnd _head;
    private readonly Tutor _markFinish;
    public static bool Finished;

    public TutorAction(JSONNode cfg)
    {
        _left = cfg.GetKey("side", string.Empty) == "left";
        _msg = Lang.Get(cfg.GetKey("msg", string.Empty));
        _arrow = cfg.GetKey("arrow", string.Empty);
        _arrowSide = cfg.GetKey("arrowSide", string.Empty);
        _dist = cfg.GetInt("arrow_dist", 0);

        // If "finish" is absent, the value is Tutor.First. Only values above zero are recorded as
        // done.
        _markFinish = cfg.GetEnum("finish", Tutor.First);
    }

    public virtual bool IsFinished()
    {
        return Finished;
    }

    public virtual void DoStart()
    {
        Finished = false;
        _head = GameContext.Instance.CurScreen as TalkingHeadWnd;
        if (_head == null)
        {
            GameContext.Instance.SwitchScreen("talking_head");
            _head = GameContext.Instance.CurScreen as TalkingHeadWnd;
        }

        if (_head == null)
        {
            // Finished stays false here, so the manager keeps waiting on this step.
            return;
        }
        if (string.IsNullOrEmpty(_msg))
        {
            Finished = true;
            if (_markFinish > 0)
            {
                TutorManager.Instance.SetFinished(_markFinish);
            }
            GameContext.Instance.MoveScreenBack(string.Empty);
            return;
        }

        _head.Setup(_left, _msg, _arrow, _dist, _arrowSide);
    }

    public virtual void DoUpdate()
    {

    }
}
