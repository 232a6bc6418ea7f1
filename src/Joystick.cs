/*
 * Moves an on-screen knob with pointer drags, clamped to within MovementRange of its start, and
 * publishes the offset as the static AxeX and AxeY. Those statics are shared by every instance and
 * read elsewhere. Pointer down acts as a drag. Pointer up and OnDisable put the knob back at its
 * start and zero the axes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

class Joystick : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler 
{
    public static float AxeX;
    public static float AxeY;

    public int MovementRange = 100;
    public AxisOption axesToUse = AxisOption.Both;

    private Vector3 _startPos;
    private bool _useX;
    private bool _useY;

    public enum AxisOption
    {
        Both,
        OnlyHorizontal,
        OnlyVertical
    }

    void Awake()
    {
        // The rest position is captured once, and every offset and reset is measured from it.
        _startPos = transform.position;
        Setup(axesToUse);
    }

    public void Setup(AxisOption options)
    {
        axesToUse = options;

        _useX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
        _useY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

        AxeX = AxeY = 0f;
    }

    void UpdateVirtualAxes(Vector3 position) 
    {
        // The offset is divided by MovementRange, and any axis under half the range snaps to zero.
        // With a range of 100, a 40-unit drag gives 0, while an 80-unit drag to the right gives
        // AxeX 0.8.
        var delta = _startPos - position;
        delta.y = -delta.y;		
        delta /= MovementRange;

        if (Mathf.Abs(delta.x) < 0.5f)
        {
            delta.x = 0;
        }
        if (Mathf.Abs(delta.y) < 0.5f)
        {
            delta.y = 0;
        }
        if (_useX)
        {
			AxeX = -delta.x;
        }
        if(_useY)
        {
			AxeY = delta.y;
        }
    }


    public void OnDrag(PointerEventData data) 
    {
		Vector3 newPos = Vector3.zero;
		
		if(_useX)
        {
			// The offset is truncated to whole units and clamped, so each published axis stays
			// within [-1, 1].
			var delta = (int)(data.position.x - _startPos.x);
			delta = Mathf.Clamp(delta, - MovementRange, MovementRange);
			newPos.x = delta;
		}
		
		if(_useY) {
			var delta = (int)(data.position.y - _startPos.y);
			delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
			newPos.y = delta;
		}

        transform.position = new Vector3(_startPos.x + newPos.x, _startPos.y + newPos.y, _startPos.z + newPos.z);
        UpdateVirtualAxes(transform.position);
	}
	
	public void OnPointerUp(PointerEventData data) 
    {
        transform.position = _startPos;
        UpdateVirtualAxes(_startPos);
	}
	
	public void OnPointerDown(PointerEventData data) 
    {
        OnDrag(data);
	}

    private void OnDisable()
    {
        AxeX = 0;
        AxeY = 0;
        transform.position = _startPos;
    }
}
