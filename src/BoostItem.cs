/*
 * Shop row for one equipment type that buys items with coins and puts bought ones into free
 * equipment slots. The buy and use handlers change the shared GameData.Bought counters and
 * GameData.Equips slots. Update recounts those slots every frame to refresh the count, the price
 * and which button shows. The price for a type is always the first entry of its price list.
 */
using UnityEngine;
using UnityEngine.UI;

internal class BoostItem : ExtMonoBeh
{
    [SerializeField]
    private Equip _type;

    private Text _count;

    private Text _price;

    private Button _buy;

    private Button _use;

    private void Awake()
    {
        this._count = this.GetChild<Text>("txt_val");
        this._price = this.GetChild<Text>("txt_support_coin");
        this._buy = this.GetChild<Button>("btn_buy");
        this._buy.onClick.AddListener(this.OnBuyClick);
        this._use = this.GetChild<Button>("btn_use");
        if (this._use != null)
        {
            this._use.onClick.AddListener(this.OnUseClick);
        }
        if (this._type == Equip.Overall)
        {
            this.Visible = false;
        }
    }

    private void OnUseClick()
    {
        // The stock is spent before a slot is searched. The use button only shows while Update
        // finds stock and a slot holding no helmet, umbrella or overall.
        GameData.Bought[(int)this._type]--;
        // Index of the first Equip.None slot, or -1 when every slot is taken, in which case
        // nothing is placed.
        var index = -1;
        for (var i = 0; i < GameData.Equips.Length; i++)
        {
            if (GameData.Equips[i] == Equip.None)
            {
                index = i;
                break;
            }
        }
        if (this._type == Equip.Helmet)
        {
            if (index >= 0)
            {
                GameData.Equips[index] = Equip.Helmet;
            }
        }
        else if (this._type == Equip.Umbrella)
        {
            if (index >= 0)
            {
                GameData.Equips[index] = Equip.Umbrella;
            }
        }
        else if (index >= 0)
        {
            GameData.Equips[index] = Equip.Overall;
        }
    }

    private void OnBuyClick()
    {
        var index = -1;
        for (var i = 0; i < GameData.Equips.Length; i++)
        {
            if (GameData.Equips[i] == Equip.None)
            {
                index = i;
                break;
            }
        }
        var price = 0;
        if (this._type == Equip.Helmet)
        {
            price = DataStorage.Params.HelmetPrice[0];
        }
        else if (this._type == Equip.Umbrella)
        {
            price = DataStorage.Params.UmbrellaPrice[0];
        }
        else
        {
            price = DataStorage.Params.SuitPrice[0];
        }
        // Example: a price of 50 with 30 coins opens the screen named "not_enough coin 20" and
        // charges nothing.
        if (DataStorage.Player.Coins < price)
        {
            GameContext.Instance.SwitchScreen("not_enough coin " + (price - DataStorage.Player.Coins));
            return;
        }
        DataStorage.Player.Pay(ResType.Coin, price, ResPlace.Equip, this._type.ToString());
        GameData.Bought[(int)this._type]++;
        return;
    }

    private void Update()
    {
        var helmets = 0;
        var umbrellas = 0;
        var overalls = 0;
        for (var i = 0; i < GameData.Equips.Length; i++)
        {
            if (GameData.Equips[i] == Equip.Helmet)
            {
                helmets++;
            }
            if (GameData.Equips[i] == Equip.Umbrella)
            {
                umbrellas++;
            }
            if (GameData.Equips[i] == Equip.Overall)
            {
                overalls++;
            }
        }
        // Slots holding none of the three equipment types.
        var free = GameData.Equips.Length - helmets - umbrellas - overalls;
        var count = GameData.Bought[(int)this._type];
        var price = this._type == Equip.Helmet ? DataStorage.Params.HelmetPrice[0] :
            this._type == Equip.Umbrella ? DataStorage.Params.UmbrellaPrice[0] : DataStorage.Params.SuitPrice[0];
        if (this._count != null)
        {
            this._count.text = count.ToString();
        }
        this._price.text = price.ToString();
        // Buy shows when nothing is in stock, no slot is free, or the row has no use button. Use
        // shows exactly when buy is hidden, so only one of the two is visible at a time.
        this._buy.gameObject.SetActive(count == 0 || free == 0 || this._use == null);
        if (this._use != null)
        {
            this._use.gameObject.SetActive(!this._buy.gameObject.activeSelf);
        }
    }
}
