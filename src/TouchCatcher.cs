using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A touch area that reports whether a pointer is held down on it.
/// </summary>
class TouchCatcher : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private bool _down;

    public void OnPointerDown(PointerEventData eventData)
    {
        _down = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _down = false;
    }

    public bool IsDown()
    {
        return _down;
    }
}
