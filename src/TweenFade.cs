/*
 * One instance drives either a CanvasGroup or a Graphic, depending on the constructor used. The
 * Alpha property hides which one. The start alpha is read at the first tick, not at construction,
 * so the fade begins from whatever alpha the target has then.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a CanvasGroup or a Graphic from its alpha at the first tick to alpha over duration.
/// </summary>
class TweenFade : IHaveUpdate
{
    private readonly float _duration;
    private readonly CanvasGroup _group;
    private readonly Graphic _graphic;
    private readonly float _to;
    private float _from;
    private float _time = -1;

    public TweenFade(float duration, CanvasGroup g, float alpha)
    {
        _duration = duration;
        _group = g;
        _to = alpha;
    }

    public TweenFade(float duration, Graphic g, float alpha)
    {
        _duration = duration;
        _graphic = g;
        _to = alpha;
    }

    private float Alpha
    {
        get { return _group != null ? _group.alpha : _graphic.color.a; }
        set
        {
            if (_group != null)
            {
                _group.alpha = value;
                return;
            }
            // Color is a struct, so it is copied, its alpha is changed and it is assigned back,
            // which leaves the RGB channels untouched.
            var c = _graphic.color;
            c.a = value;
            _graphic.color = c;
        }
    }

    public bool DoUpdate(float dt)
    {
        if (_time < 0)
        {
            _from = Alpha;
            _time = 0;
        }
        _time += dt;
        // Once time reaches duration, the factor is exactly 1, which also avoids dividing by a
        // zero duration. For example, with duration 0.5 and ticks of 0.2, the factors are 0.4, 0.8
        // and then 1, and the third tick returns true.
        Alpha = Mathf.Lerp(_from, _to, _time >= _duration ? 1 : _time / _duration);
        return _time >= _duration;
    }
}
