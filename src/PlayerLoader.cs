/*
 * Keeps one BeeView car, built from a prefab under this object, and publishes itself through the
 * static Loader. Load replaces the car, and Update copies this component's camera settings onto
 * the car every frame.
 */
using UnityEngine;

internal class PlayerLoader : ExtMonoBeh
{
    [SerializeField]
    private Vector2 _roadHorizontalMinMax = new Vector2(-6.5f, 6.5f);

    [SerializeField]
    private Vector2 _roadVerticalMinMax = new Vector2(-6.5f, 6.5f);
    
    [SerializeField]
    private bool _followCamera = true;

    [SerializeField]
    private float _cameraElastic = 320;

    private BeeView _view;
    public static PlayerLoader Loader { get; private set; }
    public BeeView View { get { return _view; } }

    private void Awake()
    {
        Loader = this;
    }

    public void Load(string prefab)
    {
        if(_view != null)
        {
            // The old car is destroyed immediately rather than at the end of the frame, so it is
            // gone before the new clone is made.
            DestroyImmediate(_view.gameObject);
        }

        var go = ResStorage.GetPrefab("cars/" + prefab);
        _view = Helper.Clone<BeeView>(go, transform);
        _view.transform.localPosition = Vector3.zero;
        _view.Visible = true;
        _view.SetRoadLimit(_roadHorizontalMinMax, _roadVerticalMinMax);
    }

    private void Update()
    {
        if(_view != null)
        {
            _view.FollowCamera = _followCamera;
            _view.CameraElastic = _cameraElastic;
        }
    }
}
