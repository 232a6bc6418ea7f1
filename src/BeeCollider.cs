using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One of the flyer's trigger boxes: reports what enters and leaves it, with its own type.
/// </summary>
class BeeCollider : MonoBehaviour
{
    [SerializeField] BeeColliderType _type;

    public event UnityAction<BeeColliderType, Collider> OnCollide = delegate { };
    public event UnityAction<BeeColliderType, Collider> OnExit = delegate { };

    void OnTriggerEnter(Collider other)
    {
        OnCollide(_type, other);
    }

    void OnTriggerExit(Collider other)
    {
        OnExit(_type, other);
    }
}
