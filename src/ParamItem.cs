using UnityEngine;
using UnityEngine.UI;

class ParamItem : ExtMonoBeh
{
    private Text _name;
    private Text _val;

    private void Awake()
    {
        _name = this.GetChild<Text>("txt_name");
        _val = this.GetChild<Text>("txt_param");
        // The value label takes the name label's colour from the prefab.
        _val.color = _name.color;
    }

    /// <summary>
    /// key is a localisation key; upgraded has no effect.
    /// </summary>
    public void Setup(string key, int val, bool upgraded = false)
    {
        _name.text = Lang.Get(key);
        _val.text = val.ToString();
    }
}
