/*
 * Flips the Light object's active state every BlinkPeriod seconds, starting on the first Update.
 */
using UnityEngine;

class LightBlinker : ExtMonoBeh
{
	public GameObject Light;
	public float BlinkPeriod = 0.3f;
	float _tm;

	public void Update()
	{
		_tm -= Time.deltaTime;
		if (_tm < 0)
		{
			_tm = BlinkPeriod;
			if (Light != null)
            {
				Light.SetActive(!Light.activeSelf);
            }
		}
	}
}
