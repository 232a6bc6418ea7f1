using System;

/// <summary>
/// Waits duration seconds, then calls onDone; onUpdate, if given, gets the part done (0..1) on
/// every tick before that.
/// </summary>
class TweenWait : IHaveUpdate
{
    private readonly float _duration;
    private readonly Action<TweenWait> _onDone;
    private readonly Action<float> _onUpdate;
    private float _time;

    public TweenWait(float duration, Action<TweenWait> onDone, Action<float> onUpdate = null)
    {
        _duration = duration;
        _onDone = onDone;
        _onUpdate = onUpdate;
    }

    public bool DoUpdate(float dt)
    {
        _time += dt;
        if (_time < _duration)
        {
            if (_onUpdate != null)
                _onUpdate(_time / _duration);
            return false;
        }
        if (_onDone != null)
            _onDone(this);
        return true;
    }
}
