/*
 * Makes child ExToggle components mutually exclusive: when one turns on, every other toggle that
 * is on is switched off.
 */
using UnityEngine;

[ExecuteInEditMode]
class ExToggleGroup : ExtMonoBeh
{
		
	ExToggle[] _togles;
		
	void Awake()
    {
		_togles = GetComponentsInChildren<ExToggle>();
			
		for (int i = 0; i < _togles.Length; i++)
        {
			var toggle = _togles[i];
            toggle.OnChange += OnTogleChange;
        }
	}

	void OnTogleChange(ExToggle toogle)
	{
		// Turning a toggle off changes nothing else, so the group can end up with none on.
		if (toogle.IsOn)
        {
			for (int i = 0; i < _togles.Length; i++)
			{
				if (_togles[i].IsOn && _togles[i] != toogle)
				{
					_togles[i].IsOn = false;
				}
			}
		}
	}
}
