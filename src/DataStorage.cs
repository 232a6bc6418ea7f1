/*
 * Loads all static game data in a fixed order as a coroutine, pausing briefly between stages, then
 * keeps it in public static fields that the whole game reads. Saver restores the player and
 * options after the language, params and tasks are loaded. Flyer models are read from resources
 * before the player's bugs are refreshed. IsLoaded is set last, and GameContext checks it before
 * starting a level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using utils;

internal static class DataStorage
{
    private static Saver _saver;
    private static Lang _lang;
    public static bool IsLoaded;

    public static Blocks Blocks;

    public static IEnumerator Load()
    {
        _lang = new Lang();
        _lang.Load();
        yield return new WaitForSeconds(0.1f);

        Params.Load();

        yield return new WaitForSeconds(0.1f);
        TasksStorage.Load();

        yield return new WaitForSeconds(0.1f);
        // Player and Options are registered before _saver.Load so that their saved state is
        // restored.
        _saver = new Saver(false);
        _saver.AddWanter(Player);
        _saver.AddWanter(Options);
        new TutorManager();

        _saver.Load();
        // Runs after the save is loaded so tasks reflect the restored player.
        Player.UpdateTasks();

        yield return new WaitForSeconds(0.1f);
        Blocks = global::Blocks.Load();

        yield return new WaitForSeconds(0.1f);
        LevelStorage.Load();

        yield return new WaitForSeconds(0.1f);
        ALevelStorage.Load();

        yield return new WaitForSeconds(0.1f);
        CarStorage.Load();

        yield return new WaitForSeconds(0.1f);
        FlyerModel free = null;
        for (int i = 0; i < Flyers.Length; i++)
        {
            var asset = Resources.Load<TextAsset>("params/" + Flyers[i]);
            var model = JsonUtility.FromJson<FlyerModel>(asset.text);
            model.id = Flyers[i];
            // zero_score_speed is one below max_speed, so a max_speed of 10 gives 9.
            model.zero_score_speed = model.max_speed - 1;
            if (model.price == 0)
            {
                // If several flyers cost 0, the last one in Flyers order is kept as the free one.
                free = model;
            }
            // Dictionary.Add throws on a repeated id, so the names in Flyers must be unique and
            // this loop must run only once.
            Bugs.Add(model.id, model);
        }

        yield return new WaitForSeconds(0.1f);
        // A player with no bugs receives the free flyer, so a new save starts with one whenever a
        // free model exists.
        if (Player.Bugs.Count == 0 && free != null)
        {
            Player.BuyBug(free.id);
        }

        for (int i = 0; i < Player.Bugs.Count; i++)
        {
            // Runs after Bugs is filled so each owned bug can update from its model.
            Player.Bugs[i].UpdateParams();
        }

        yield return new WaitForSeconds(0.1f);
        LoadInappProducts();

        yield return new WaitForSeconds(0.1f);
        IsLoaded = true;
    }



    public static void LoadOtherGames(JSONArray ar)
    {
        OtherGames.Clear();
        for (int i = 0; i < ar.Count; i++)
        {
            // Null entries, such as remote values that failed to parse, are skipped.
            if (ar[i] == null)
            {
                continue;
            }
            var item = new OtherGame();
            item.Url = ar[i].GetKey("url", string.Empty);
            item.Name = ar[i].GetKey("name", string.Empty);
            // Icons load on the loader's coroutine, so an item is listed before its picture
            // arrives.
            DataLoader.Instance.StartCoroutine(item.LoadPictureEnumerator(ar[i].GetKey("icon", string.Empty)));

            OtherGames.Add(item);
        }
    }

    /// <summary>
    /// A fixed catalog of four coin products and four gem products; purchase rewards are looked up
    /// here by sku.
    /// </summary>
    private static void LoadInappProducts()
    {
        Inapps.Add(new InappProduct() { Sku = "coins1", Reward = ResType.Coin, Value = 12000 });
        Inapps.Add(new InappProduct() { Sku = "coins2", Reward = ResType.Coin, Value = 28000 });
        Inapps.Add(new InappProduct() { Sku = "coins3", Reward = ResType.Coin, Value = 60000 });
        Inapps.Add(new InappProduct() { Sku = "adv_coins", Reward = ResType.Coin, Value = 50 });

        Inapps.Add(new InappProduct() { Sku = "jem1", Reward = ResType.Jem, Value = 50 });
        Inapps.Add(new InappProduct() { Sku = "jem2", Reward = ResType.Jem, Value = 200 });
        Inapps.Add(new InappProduct() { Sku = "jem3", Reward = ResType.Jem, Value = 500 });
        Inapps.Add(new InappProduct() { Sku = "jem4", Reward = ResType.Jem, Value = 1000 });
    }


    public static PlayerModel Player = new PlayerModel();
    public static Options Options = new Options();
    public static ParamsModel Params = new ParamsModel();
    public static List<OtherGame> OtherGames = new List<OtherGame>();
    public static Dictionary<string, FlyerModel> Bugs = new Dictionary<string, FlyerModel>();
    public static List<InappProduct> Inapps = new List<InappProduct>();

    /// <summary>
    /// Order matters, because GameContext uses Player.Flyer as an index into this array.
    /// </summary>
    public static string[] Flyers = new[] { "bee0", "bug0", "dragonfly0", "bee1", "bug1", "dragonfly1", "bee2", "bug2", "dragonfly2" };
}
