/*
 * Resizes its own RectTransform every frame, also in the editor, to the tracked text rect plus a
 * margin, never below a minimum size.
 */
using UnityEngine;


[ExecuteInEditMode]
class BkgResizer : ExtMonoBeh
{

    [SerializeField] RectTransform _text;
    [SerializeField] Vector2 _margin;
    [SerializeField] Vector2 _minSize;

    RectTransform _self;


    void Awake()
    {
        _self = GetComponent<RectTransform>();
    }


    void Update()
    {
        if (_text != null)
        {
            var size = _text.sizeDelta + _margin;

            // Example: text 100x20 with margin 10x10 and minimum 150x40 gives 110x30, which is
            // raised to 150x40.
            size.x = Mathf.Max(_minSize.x, size.x);
            size.y = Mathf.Max(_minSize.y, size.y);

            _self.sizeDelta = size;
        }
    }

}
