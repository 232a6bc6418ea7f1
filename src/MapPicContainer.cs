/*
 * Collects child MapPics once in Awake and forwards each Position assignment unchanged to all of
 * them; each then applies its own remap.
 */
using UnityEngine;
using UnityEngine.UI;
 
internal class MapPicContainer : ExtMonoBeh {
	
	[SerializeField, Range(0, 1)] private float _value;
	[SerializeField] private bool _update;
	
	private MapPic[] _pics;
	
	void Awake() {
		_pics = GetComponentsInChildren<MapPic>();
	}

	private void OnChangeValue() {
		for (int i = 0; i < _pics.Length; i++) {
			_pics[i].Position = _value;
		}
	}
	
	public float Position {
		get { return _value; }
		set {
			_value = value;
			OnChangeValue();
		}
	}
}
