/*
 * Shows the prefab for the current level set behind the checkpoints screen and scrolls it with
 * that screen's position. It hides the prefab on other screens. Start applies the serialized clock
 * time.
 */
using UnityEngine;

class GuiSet : ExtMonoBeh
{
    [SerializeField] private float _offset = -5;
    [SerializeField] private float _size = 85;
    [SerializeField] private float _dayTime = 18;

    private GameObject _view;

    private void Start()
    {
        DayTimeSettings.ApplyClock(_dayTime);
    }

    private void Update()
    {
        if (ScreenManager.CurManager.CurScreen.name == "checkpoints")
        {
            var setName = "set" + GameData.Set;
            // The view is rebuilt only when the set changes; this check compares against the name
            // assigned just below.
            if (_view == null || _view.name != setName)
            {
                if (_view != null)
                {
                    Object.DestroyImmediate(_view);
                }
                _view = Helper.Clone(ResStorage.GetPrefab(setName), transform);
                _view.name = setName;
            }
            _view.SetActive(true);
            var pos = _view.transform.position;
            // The x position is _offset - Pos * _size, so with the defaults, Pos 2 gives -5 - 170
            // = -175.
            pos.x = _offset - ((LevelsWnd)ScreenManager.CurManager.GetScreen("checkpoints")).Pos * _size;
            _view.transform.position = pos;
        }
        else if (_view != null)
        {
            _view.SetActive(false);
        }
    }
}
