/*
 * Blends five sky images according to a time value; the images are found as children named 0, 6,
 * 12, 18 and 24. SetTime forwards to whichever instance last ran Awake.
 */
using UnityEngine;
using UnityEngine.UI;

internal class SkyView : ExtMonoBeh
{
    private readonly Image[] _sky = new Image[5];
    private Color _full;
    private Color _fade;
    private static SkyView _instance;

    private void Awake()
    {
        _instance = this;
        _sky[0] = this.GetChild<Image>("0");
        _sky[1] = this.GetChild<Image>("6");
        _sky[2] = this.GetChild<Image>("12");
        _sky[3] = this.GetChild<Image>("18");
        _sky[4] = this.GetChild<Image>("24");
        _full = Color.white;
        _fade = Color.white;
    }

    public void SetDaytime(float tm)
    {
        // Integer division truncates, so t is the whole part after rounding to two decimals: 7.5
        // gives 750/100 = 7, and 7.999 gives 8.
        var t = Mathf.RoundToInt(tm * 100) /100;

        if(t % 6 == 0)
        {
            for(var i = 0; i < _sky.Length; i++)
            {
                _sky[i].enabled = t == i * 6;
            }
        }
        else
        {
            var s = t / 6;
            var ns = s + 1;
            for (var i = 0; i < _sky.Length; i++)
            {
                _sky[i].enabled = i == s || i == ns;
                _sky[i].color = _full;
            }
            // For 7.5, s is 1 and ns is 2, so images 1 and 2 are on and image 2 gets alpha (7.5 -
            // 6) / 6 = 0.25.
            var opac = (tm - s * 6) / 6;
            _fade.a = opac;
            _sky[ns].color = _fade;
        }
    }

    public static void SetTime(float tm)
    {
        if(_instance != null)
        {
            _instance.SetDaytime(tm);
        }
    }
}
