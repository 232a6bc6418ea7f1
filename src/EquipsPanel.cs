/*
 * Shows one icon per equip slot, hiding empty slots and swapping each icon's sprite to match the
 * equip stored in GameData.
 */
using UnityEngine;
using UnityEngine.UI;

class EquipsPanel : ExtMonoBeh
{
    /// <summary>
    /// Sized once from GameData.Equips, so the number of slots is fixed when the component is
    /// constructed.
    /// </summary>
    private readonly Image[] _equips = new Image[GameData.Equips.Length];

    private void Awake()
    {
        for (var i = 0; i < _equips.Length; ++i)
        {
            _equips[i] = this.GetChild<Image>("boost" + i);
        }
    }

    private void Update()
    {
        for (var i = 0; i < _equips.Length; ++i)
        {
            if (_equips[i] == null)
            {
                // The loop stops at the first missing child, so later slots are left untouched.
                break;
            }
            _equips[i].enabled = GameData.Equips[i] != Equip.None;
            if (_equips[i].enabled)
            {
                var sp = ResStorage.GetSprite("icons/boost/support_" + GameData.Equips[i]);
                if (_equips[i].sprite != sp)
                {
                    _equips[i].sprite = sp;
                }
            }
        }
    }
}
