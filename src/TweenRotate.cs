using UnityEngine;

/// <summary>
/// Spins t about its local z (roll) axis by degrees in all, evenly over duration.
/// </summary>
class TweenRotate : IHaveUpdate
{
    private readonly float _duration;
    private readonly Transform _t;
    private readonly float _degrees;
    private float _time;

    public TweenRotate(float duration, Transform t, float degrees)
    {
        _duration = duration;
        _t = t;
        _degrees = degrees;
    }

    public bool DoUpdate(float dt)
    {
        var step = Mathf.Min(dt, _duration - _time);
        _time += step;
        _t.localRotation = _t.localRotation * Quaternion.Euler(0, 0, _duration > 0 ? _degrees * step / _duration : _degrees);
        return _time >= _duration;
    }
}
