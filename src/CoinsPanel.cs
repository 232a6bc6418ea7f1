/*
 * Shows the coins taken in the current run as "+N", or "0" when there are none. The text is
 * rewritten only when the player's coins or the taken coins change.
 */
using UnityEngine.UI;

internal class CoinsPanel : ExtMonoBeh
{

    private Text _coins;

    /// <summary>
    /// Starting at -1 forces the first Update to write the text.
    /// </summary>
    private int _cache = -1;

    private int _cacheTaked = -1;

    private void Awake()
    {
        this._coins = this.GetChild<Text>("txt_coin");
    }

    private void Update()
    {
        if (this._cache == DataStorage.Player.Coins + GameData.TakedCoins && this._cacheTaked == GameData.TakedCoins)
        {
            return;
        }
        this._cache = DataStorage.Player.Coins + GameData.TakedCoins;
        this._cacheTaked = GameData.TakedCoins;
        if (GameData.TakedCoins <= 0)
        {
            this._coins.text = "0";
        }
        else
        {
            this._coins.text = "+" + GameData.TakedCoins;
        }
    }
}
