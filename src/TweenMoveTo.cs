using UnityEngine;

/// <summary>
/// Moves what from its position at the first tick to where target is, over duration.
/// </summary>
class TweenMoveTo : IHaveUpdate
{
    private readonly float _duration;
    private readonly Transform _what;
    private readonly Transform _target;
    private Vector3 _from;
    private float _time = -1;

    public TweenMoveTo(float duration, Transform what, Transform target)
    {
        _duration = duration;
        _what = what;
        _target = target;
    }

    public bool DoUpdate(float dt)
    {
        if (_time < 0)
        {
            _from = _what.position;
            _time = 0;
        }
        _time += dt;
        _what.position = Vector3.Lerp(_from, _target.position, _time >= _duration ? 1 : _time / _duration);
        return _time >= _duration;
    }
}
