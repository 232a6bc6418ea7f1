/*
 * Switches between two GameObjects by its on flag and raises OnChange on each change; with
 * ExecuteInEditMode the visuals follow the serialized flag in the editor too.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[ExecuteInEditMode]
internal class ExToggle : ExtMonoBeh
{
	public UnityAction<ExToggle> OnChange = a => { };

	[SerializeField]
	private GameObject _active;

	[SerializeField]
	private GameObject _notActive;

	[SerializeField]
	private bool _isOn;

	private ExToggleGroup _group;

	private void Awake()
	{
		_group = GetComponentInParent<ExToggleGroup>();

		var btn = GetComponent<Button>();
		if (btn != null)
		{
			btn.onClick.AddListener(OnClick);
		}
	}

	private void OnClick()
	{
		// Inside a group, a toggle that is on ignores clicks, so it turns off only through IsOn.
		if (_isOn
		    && _group != null)
		{
			return;
		}
		
		_isOn = !_isOn;
		OnChange(this);
	}

	private void Update()
	{
		if (_active != null)
		{
			_active.SetActive(_isOn);
		}

		if (_notActive != null)
		{
			_notActive.SetActive(!_isOn);
		}
	}

	public bool IsOn
	{
		get { return _isOn; }
		set
		{
			_isOn = value;
			Update();

			OnChange(this);
		}
	}
}
