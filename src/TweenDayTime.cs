using UnityEngine;

/// <summary>
/// Moves the clock from one hour to another over duration.
/// </summary>
class TweenDayTime : IHaveUpdate
{
    private readonly float _duration;
    private readonly float _from;
    private readonly float _to;
    private float _time;

    public TweenDayTime(float duration, float from, float to)
    {
        _duration = duration;
        _from = from;
        _to = to;
    }

    public bool DoUpdate(float dt)
    {
        _time += dt;
        DayTimeSettings.ApplyClock(Mathf.Lerp(_from, _to, _time >= _duration ? 1 : _time / _duration));
        return _time >= _duration;
    }
}
