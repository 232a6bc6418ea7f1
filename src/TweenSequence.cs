using System.Collections.Generic;

/// <summary>
/// Runs its items one after another; an item that ends lets the next one start in the same tick.
/// </summary>
class TweenSequence : IHaveUpdate
{
    private readonly List<IHaveUpdate> _items = new List<IHaveUpdate>();
    private int _cur;

    public TweenSequence Add(IHaveUpdate item)
    {
        _items.Add(item);
        return this;
    }

    public bool DoUpdate(float dt)
    {
        for (; _cur < _items.Count; _cur++, dt = 0)
            if (!_items[_cur].DoUpdate(dt))
                return false;
        return true;
    }
}
