/*
 * Keeps a color palette for the Graphic on the same object, assigns a random entry on Awake, and
 * can set an entry by index at once or blend toward it.
 */
using UnityEngine;
using UnityEngine.UI;

class ColorStorage : ExtMonoBeh
{
    [SerializeField] Color[] _colors;

	Graphic _img;

    void Awake() 
    {
		_img = GetComponent<Graphic>();

	    if (_img == null || _colors.Length == 0)
	    {
		    return;
	    }

		// With int arguments Random.Range excludes the upper bound, so the index stays inside the
		// array.
		_img.color = _colors[Random.Range(0, _colors.Length)];
	}

    public Color GetColor(int idx)
    {
        return _colors[idx];
    }

	public void SetColorForce(int idx)
	{
		if (_colors.Length == 0) { return; }
		// An index past the end falls back to the first color.
		if (idx >= _colors.Length) { idx = 0; }
		if (_img != null) { _img.color = _colors[idx]; }
	}

	public void SetColorBlend(int idx, float speed = 1.5f)
	{
		if (_colors.Length == 0) { return; }
		if (idx >= _colors.Length) { idx = 0; }
		// Goes through a TweenColor instead of assigning the color directly.
		if (_img != null) { new TweenColor(speed, _img, _colors[idx]).DoAlive(); }
	}
}
