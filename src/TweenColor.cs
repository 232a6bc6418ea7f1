using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blends a Graphic's colour from its colour at the first tick to c over duration.
/// </summary>
class TweenColor : IHaveUpdate
{
    private readonly float _duration;
    private readonly Graphic _graphic;
    private readonly Color _to;
    private Color _from;
    private float _time = -1;

    public TweenColor(float duration, Graphic g, Color c)
    {
        _duration = duration;
        _graphic = g;
        _to = c;
    }

    public bool DoUpdate(float dt)
    {
        if (_time < 0)
        {
            _from = _graphic.color;
            _time = 0;
        }
        _time += dt;
        _graphic.color = Color.Lerp(_from, _to, _time >= _duration ? 1 : _time / _duration);
        return _time >= _duration;
    }
}
