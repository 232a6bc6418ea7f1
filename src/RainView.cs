/*
 * Once this object's world z reaches zero or below, sets the shared rain effect's active state to
 * _isOn and hides itself.
 */
using UnityEngine;

internal class RainView : ExtMonoBeh
{
    [SerializeField]
    private bool _isOn;

    private Transform _self;

    private void Awake()
    {
        _self = transform;
    }

    private void Update()
    {
        if (_self.position.z <= 0)
        {
            GameContext.Instance.RainFx.SetActive(_isOn);
            Visible = false;
        }
    }
}
