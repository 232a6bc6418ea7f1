/*
 * Shows the object on Activate, then hides it again after a wait timer of _delay seconds runs out.
 */
using UnityEngine;

class AutoHider : ExtMonoBeh
{

    [SerializeField] float _delay;

    IHaveUpdate _tween;

    Transform _self;

    void Awake()
    {
        _self = transform;
        Visible = false;
    }

    public void Activate()
    {
        if (_self == null) 
        {
            Visible = true;
        }

        Visible = true;

        // Dropping the previous timer first means repeated calls restart the countdown instead of
        // stacking several hides.
        TimersManager.Remove(_tween);

        _tween = new TweenWait(_delay, _ => {
            Visible = false;
        });
        TimersManager.Add(_tween);
    }

    public Vector3 LocalPos
    {
        get { return _self.localPosition; }
        set { _self.localPosition = value; }
    }
}
