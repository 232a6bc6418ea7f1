/*
 * Shows one upgradable parameter as a row of pip toggles with an upgrade button and a price.
 * Clicks are reported through OnUpgrade, which passes this item so a listener can read Price.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

class UpgradeItem : ExtMonoBeh
{
    Text _name;
    Toggle _sample;

    readonly List<Toggle> _pool = new List<Toggle>();
    Button _btnUp;
    Image _complete;
    Text _price;

    public UnityEngine.Events.UnityAction<UpgradeItem> OnUpgrade = (UpgradeItem a) => { };

    public int Price { get; set; }

    void Awake()
    {
        _name = GetChild<Text>("txt_name");
        _sample = GetChild<Toggle>("item");
        _btnUp = GetChild<Button>("btn_up");
        _complete = GetChild<Image>("complete");
        _price = GetChild<Text>("txt_price_up");
        _btnUp.onClick.AddListener(OnUpgradeClick);
    }

    void OnUpgradeClick()
    {
        OnUpgrade(this);
    }

    public void Setup(string param, int count, int ups)
    {
        // The sample is shown only while copies are made and is hidden before the loop.
        _sample.gameObject.SetActive(true);

        // The pool grows to at least ups + 1 copies and never shrinks. Extra copies are hidden by
        // the loop below.
        while(_pool.Count <= ups)
        {
            _pool.Add(_sample.gameObject.Clone<Toggle>());
        }

        _sample.gameObject.SetActive(false);
        for(int i = 0; i < _pool.Count; i++)
        {
            // Example: count 2 and ups 5 show 5 pips with the first 2 on, a price of 3 and the
            // upgrade button. Count 5 and ups 5 hide the button and show the complete mark.
            _pool[i].gameObject.SetActive(i < ups);
            _pool[i].isOn = i < count;
        }

        // The param string is used as the localization key for the row's name.
        _name.text = Lang.Get(param);

        Price = (count + 1);
        _price.text = Price.ToString();
        _btnUp.gameObject.SetActive(count < ups);
        _complete.gameObject.SetActive(!_btnUp.gameObject.activeSelf);
    }
}
