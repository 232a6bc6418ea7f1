using UnityEngine;

/// <summary>
/// A car or a pickup on the road. It moves itself on top of whatever carries it: on the road its
/// obstacle drives it, in arcade it is at the scene root and moves at the flyer's speed.
/// </summary>
class CarView : ExtMonoBeh
{
    [SerializeField] CarType _type;
    [SerializeField] bool _lectricity;
    [SerializeField] AudioSource _sound;

    Transform _target;

    public void Setup(CarModel model)
    {
        _type = model.Type;
    }

    public void Setup(Vector3 pos)
    {
        _target = null;
        transform.position = pos;
    }

    /// <summary>
    /// Moves toward the flyer by vel * dt on z (an arcade pickup gets the flyer's speed, a road car
    /// its obstacle's speed-up while the flyer is near) and eases x toward sidePos at sideVel; a
    /// magnet pull overrides both.
    /// </summary>
    public void DoUpdate(float dt, float vel, float sideVel, float sidePos)
    {
        if (_target != null)
        {
            transform.position = Vector3.Lerp(transform.position, _target.position, 10f * dt);
            return;
        }
        var p = transform.localPosition;
        p.z -= vel * dt;
        p.x = Mathf.Lerp(p.x, sidePos, sideVel * dt);
        transform.localPosition = p;
    }

    public float Pos
    {
        get { return transform.position.z; }
    }

    public CarType CarType
    {
        get { return _type; }
    }

    public CarType Type
    {
        get { return _type; }
    }

    public bool IsFly
    {
        get { return _target != null; }
    }

    public void FlyToPlayer(Transform target)
    {
        _target = target;
    }

    public bool IsLectricity()
    {
        return _lectricity;
    }

    /// <summary>
    /// Pickups have no engine sound.
    /// </summary>
    public void SetSoundPause(bool pause)
    {
        if (_sound == null)
        {
            return;
        }
        if (pause)
        {
            _sound.Pause();
        }
        else
        {
            _sound.UnPause();
        }
    }
}
