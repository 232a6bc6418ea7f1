/*
 * Starts the game as a persistent singleton. Awake claims the instance and hooks remote settings.
 * The Start coroutine loads DataStorage, starts the social SDK and purchase tracking on supported
 * platforms, subscribes to purchases, and runs the login, other-games and news commands before
 * setting IsLoaded. A purchase goes through two steps: OnPurchase records the transaction and
 * reports it for verification, and OnPurchaseVerified later grants the reward for that recorded
 * transaction and drops it. The loader also holds the current run mode, arcade or survive, which
 * the static members read and switch.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.Purchasing;

internal class DataLoader : ExtMonoBeh
{
    private bool _isLoaded;

    [SerializeField]
    private GameRunMode _gameRunMode;

    /// <summary>
    /// Maps each transaction id to its product sku while the purchase waits for verification; an
    /// entry lives from OnPurchase until OnPurchaseVerified removes it.
    /// </summary>
    private readonly Dictionary<string, string> _purchases = new Dictionary<string, string>();

    public static DataLoader Instance { get; private set; }

    /// <summary>
    /// These static members read through Instance, so Awake must have run first.
    /// </summary>
    public static void SwitchToArcade()
    {
        Instance._gameRunMode = GameRunMode.Arcade;
    }

    public static void SwitchToSurvive()
    {
        Instance._gameRunMode = GameRunMode.Survive;
    }

    public static bool IsSurvive
    {
        get { return Instance._gameRunMode == GameRunMode.Survive; }
    }

    public static bool IsArcade
    {
        get { return Instance._gameRunMode == GameRunMode.Arcade; }
    }

    private void Awake()
    {
        // A duplicate loader, for example from a reloaded scene, is destroyed at once, so the
        // first instance and its subscriptions stay the only ones.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        gameObject.AddComponent<Net>();

        RemoteSettings.Updated += OnUpdateRemoteSettings;
        // Requests the update callback so the other-games list is filled from current or default
        // values.
        RemoteSettings.CallOnUpdate();
    }

    private IEnumerator Start()
    {
        // DataStorage.Load must finish first, because the purchase and login steps below read
        // Player and Inapps.
        yield return DataStorage.Load();

        // Tizen and WebGL builds skip the social SDK and in-app tracking, so FB.IsInitialized
        // stays false on those platforms.
        if (Application.platform != RuntimePlatform.TizenPlayer && Application.platform != RuntimePlatform.WebGLPlayer)
        {
            FB.Init(OnFacebookInit);
            InitInaps();
        }
        yield return new WaitForSeconds(0.1f);

        var iman = InappManager.Instance;
        iman.OnPurchase += OnPurchase;

        new CmdLogin().DoIt();
        new CmdOther().DoIt();
        new CmdNews().DoIt();
        _isLoaded = true;
    }

    public bool IsLoaded
    {
        get { return _isLoaded; }
    }

    private void OnUpdateRemoteSettings()
    {
        var ar = new utils.JSONArray();
        // Each entry uses the remote key's value when it is set, and otherwise the embedded
        // default JSON with name, icon and url fields.
        ar.Add(utils.JSON.Parse(RemoteSettings.GetString("other0", @"{""name"":""bp"", ""icon"":""http://solmerex-bbr2.example/icons/bbr_bp.png"", ""url"":""https://play.google.com/store/apps/details?id=org.solmerex.bp""}")));
        ar.Add(utils.JSON.Parse(RemoteSettings.GetString("other1", @"{""name"":""bp"", ""icon"":""http://solmerex-bbr2.example/icons/bbr_sparta.png"", ""url"":""https://play.google.com/store/apps/details?id=org.solmerex.sparta""}")));
        ar.Add(utils.JSON.Parse(RemoteSettings.GetString("other2", @"{""name"":""bp"", ""icon"":""http://solmerex-bbr2.example/icons/bbr_farsh.png"", ""url"":""https://play.google.com/store/apps/details?id=org.solmerex.farsh_inap""}")));

        // Replaces the whole list, so each update drops the earlier entries.
        DataStorage.LoadOtherGames(ar);
    }


    private void InitInaps()
    {
        GameAnalytics.NewDesignEvent(GameOfWhales.GetCurrentStore());

        GameOfWhales.Init(GameOfWhales.GetCurrentStore());
        GameOfWhales.Instance.OnPurchaseVerified += OnPurchaseVerified;
    }

    private void OnPurchaseVerified(string transactionId, string state)
    {
        // Only transactions recorded by OnPurchase are honoured; an unknown id returns with no
        // reward and no save.
        if (!_purchases.ContainsKey(transactionId))
        {
            return;
        }
        var sku = _purchases[transactionId];
        var product = DataStorage.Inapps.FirstOrDefault(x => x.Sku == sku);
        if (product != null)
        {
            DataStorage.Player.GainReward(product.Reward, product.Value, ResPlace.Store);
        }

        // Any verified recorded purchase sets OffAdv, even when its sku has no catalog entry.
        DataStorage.Player.OffAdv = true;

        Analytics.CustomEvent("inapp_" + sku);

        // GA
        GameAnalytics.NewDesignEvent("inapp_" + sku);

        // Removing the entry means a second verification for the same transaction grants nothing.
        _purchases.Remove(transactionId);

        Saver.DoSave();
    }

    public void OnPurchase(Product p)
    {
        // The mapping is stored before the purchase is reported, so the verification callback for
        // this transaction can find its sku.
        _purchases.Add(p.transactionID, p.definition.id);
        GameOfWhales.Instance.InAppPurchased(p.definition.id, (float)p.metadata.localizedPrice, p.metadata.isoCurrencyCode, p.transactionID, p.receipt);
        if (p.metadata != null)
        {
            // Game analytic
            var ass = utils.JSON.Parse(p.receipt);
            var payload = utils.JSON.Parse(ass.GetKey("Payload", string.Empty));
            string originalJson = payload.GetKey("json", string.Empty);
            string signature = payload.GetKey("signature", string.Empty);
            // The price is sent in hundredths, so 0.99 becomes 99.
            GameAnalytics.NewBusinessEventGooglePlay(p.metadata.isoCurrencyCode, (int)(100 * p.metadata.localizedPrice), "inapp", p.definition.id, "store", originalJson, signature);

            Analytics.Transaction(p.definition.id, p.metadata.localizedPrice, p.metadata.isoCurrencyCode, originalJson, signature);
        }
    }



    private void OnApplicationPause(bool pauseStatus)
    {
        // On resume (pauseStatus false) the app is activated again with the social SDK, but only
        // when the SDK was initialized.
        if (!pauseStatus && Application.platform != RuntimePlatform.TizenPlayer && Application.platform != RuntimePlatform.WebGLPlayer && FB.IsInitialized)
        {
            FB.ActivateApp();
        }
    }

    private void OnFacebookInit()
    {
        if (FB.IsInitialized)
        {
            if (Application.isMobilePlatform)
            {
                FB.ActivateApp();
            }

            // Syncs arcade scores with the social profile, and the higher score wins. If the local
            // score is 120 and the remote one is 100, the remote object takes the local values; if
            // the remote score is higher, it is saved locally and persisted.
            if (!string.IsNullOrEmpty(DataStorage.Player.Vid) && FB.IsLoggedIn && IsArcade)
            {
                FacebookData.LoadUserInfo(DataStorage.Player.Vid, x =>
                {
                    var sc = DataStorage.Player.GetScores("arcade");
                    if (x.Scores < sc.Scores)
                    {
                        x.Scores = sc.Scores;
                        x.Looses = sc.Loose;
                        x.Coins = sc.Coins;
                        x.Blocks = sc.Blocks;
                    }
                    else if (x.Scores > sc.Scores)
                    {
                        DataStorage.Player.SaveScores("arcade", x.Scores, 0, false, x.Looses, x.Coins, x.Blocks);
                        Saver.DoSave();
                    }
                    DataStorage.Player.SyncScores();
                    FacebookData.DoSort();
                });
            }

            // A social login with no stored Vid is logged out.
            if (FB.IsLoggedIn && string.IsNullOrEmpty(DataStorage.Player.Vid))
            {
                FB.LogOut();
            }
        }
    }
}
