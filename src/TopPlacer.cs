/*
 * Builds the shared top bar with back, home, coin and gem buttons by cloning a prefab under this
 * object. Inspector flags choose which buttons appear. The coin and gem counts are refreshed from
 * the player's data every frame.
 */
using UnityEngine;
using UnityEngine.UI;

class TopPlacer : ExtMonoBeh
{
    [SerializeField] bool     _showCoin = true;
    [SerializeField] bool     _showJem = true;
    [SerializeField] bool     _showBack = true;
    [SerializeField] bool     _showHome = true;

    Button _back;
    Button _home;
    Text   _coins;
    Text   _jems;

    public TopPlacer()
    {
    }

    private void Awake()
    {
        // The prefab is cloned first because every child lookup below searches the new copy.
        var go = Helper.Clone(Resources.Load<GameObject>("screens/items/top"), this.transform);
        go.SetActive(true);

        _coins = GetChild<Text>("txt_coin");
        _jems = GetChild<Text>("txt_jem");

        var coinHolder = GetChild<Button>("btn_coin");
        // The coin and gem buttons open the bank screens from whatever screen is current.
        coinHolder.onClick.AddListener(OnCoinClick);
        coinHolder.gameObject.SetActive(_showCoin);

        var jemHolder = GetChild<Button>("btn_jem");
        jemHolder.onClick.AddListener(OnJemClick);
        jemHolder.gameObject.SetActive(_showJem);

        _back = GetChild<Button>("btn_back");
        _back.onClick.AddListener(() =>
        {
            // An empty target asks the screen manager for a plain back move.
            ScreenManager.CurManager.MoveScreenBack("");
        });
        _back.gameObject.SetActive(_showBack);

        _home = GetChild<Button>("btn_home");
        _home.onClick.AddListener(() =>
        {
            ScreenManager.CurManager.PlaySound("click");
            // Inside the menu scene, home moves back to the menu screen. From any other scene, it
            // loads the menu scene.
            if (gameObject.scene.name == "menu")
                ScreenManager.CurManager.MoveScreenBack("menu");
            else
                InterimContext.LoadScene("menu");
        });
        _home.gameObject.SetActive(_showHome);
    }

    void OnJemClick()
    {
        ScreenManager.CurManager.PlaySound("click");
        ScreenManager.CurManager.CurScreen.SwitchScreen("bank_jem");
    }

    void OnCoinClick()
    {
        ScreenManager.CurManager.PlaySound("click");
        ScreenManager.CurManager.CurScreen.SwitchScreen("bank_coin");
    }

    public void Update()
    {
        _coins.text = DataStorage.Player.Coins.ToString();
        _jems.text = DataStorage.Player.Jems.ToString();
    }
}
