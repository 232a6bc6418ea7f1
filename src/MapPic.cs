/*
 * Places, scales and fades an image between two configured states by a 0–1 value. The Position
 * setter remaps its input so values up to _zero give 0. OnChangeValue then lerps local x and y,
 * scale and, unless the two alphas count as equal, the Image alpha.
 */
using UnityEngine;
using UnityEngine.UI;
 
internal class MapPic : ExtMonoBeh {
	
	[SerializeField] private int _posX0;
	[SerializeField] private int _posX1;
	[Space(5), SerializeField] private int _posY0;
	[SerializeField] private int _posY1;
	[Space(5), SerializeField] private float _zero;
	[SerializeField, Range(0, 1), Space(10)] private float _value;
	[SerializeField] private bool _update;
	
	[Space(5), SerializeField] private Vector3 _scale0 = Vector3.one;
	[SerializeField] private Vector3 _scale1 = Vector3.one;
	[Space(5), SerializeField] private float _alpha0 = 1f;
	[SerializeField] private float _alpha1 = 1f;
	
	private Transform _self;
	private Image     _image;
	
	void Awake() {
		_zero = Mathf.Clamp(_zero, 0, 1);
		_self = transform;
		_image = GetComponent<Image>();
	}
	
	public float Position {
		set {
			// Example: with _zero 0.2, an input of 0.6 gives 0.4/0.8 = 0.5.
			_value = value < _zero ? 0 : (value-_zero) / (1-_zero);
			OnChangeValue();
		}
	}
	
	private void OnChangeValue() {
		// Values set before Awake caches the transform are stored but not applied.
		if (_self == null) return;
		
		var p = _self.localPosition;
		p.x = Mathf.Lerp(_posX0, _posX1, _value);
		p.y = Mathf.Lerp(_posY0, _posY1, _value);
		
		_self.localPosition = p;
		_self.localScale    = Vector3.Lerp(_scale0, _scale1, _value);
		
		if (!Helper.IsEqual(_alpha0, _alpha1, 0.001f) && _image != null) {
			var c = _image.color;
			c.a = Mathf.Lerp(_alpha0, _alpha1, _value);
			_image.color = c;
		}
	}
}
