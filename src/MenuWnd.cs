/*
 * Main menu screen. Each time it is shown, it resets the camera, fills in the version text, the
 * best arcade score and a count of finished tasks, and hides both offer buttons and the ad banner.
 * Its buttons lead to the map screen or to external pages.
 */
using UnityEngine;
using UnityEngine.UI;

internal class MenuWnd : GuiScreen
{
    private Text _ver;
    private Text _bestScore;
    private Text _taskCount;

    private Button _coinsOffer;
    private Button _jemOffer;
    private Button _tasks;

    public MenuWnd()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();

        _ver = this.GetChild<Text>("txt_datchik");
        _bestScore = this.GetChild<Text>("txt_best_score");
        _taskCount = this.GetChild<Text>("txt_task_col");

        // Loads the flyer model chosen by the player's saved Flyer index when the screen starts.
        PlayerLoader.Loader.Load(DataStorage.Flyers[DataStorage.Player.Flyer]);

        _coinsOffer = this.GetChild<Button>("btn_offer_coin");
        _jemOffer = this.GetChild<Button>("btn_offer_jem");
        _tasks = this.GetChild<Button>("btn_tasks");
    }

    protected override void OnShow()
    {
        base.OnShow();

        _ver.text = CurrentBundleVersion.Version;

        var t = Camera.main.transform.position;

        // Each show moves the camera back to x 0, keeping its height and depth, and tilts it to 30
        // degrees about the X axis.
        t.x = 0;

        Camera.main.transform.position = t;
        Camera.main.transform.rotation = Quaternion.Euler(30, 0, 0);

        if (_bestScore != null)
        {
            LevelScores scores = DataStorage.Player.GetScores("arcade");

            // The best score line is hidden while the arcade score is 0, but its text is still
            // filled in.
            _bestScore.gameObject.SetActive(scores.Scores > 0);
            _bestScore.text = string.Format(Lang.Get("txt_val_score"), scores.Scores);
        }

        int tasks = 0;

        // In survival mode a task counts once its Progress reaches Value. Otherwise an arcade task
        // counts when its Timer is exactly 0.
        if (DataLoader.IsSurvive)
        {
            for (int i = 0; i < DataStorage.Player.Tasks.Count; i++)
            {
                if (DataStorage.Player.Tasks[i].Progress >= DataStorage.Player.Tasks[i].Value)
                    tasks++;
            }
        }
        else
        {
            for (int i = 0; i < DataStorage.Player.ArcadeTasks.Count; i++)
            {
                if (DataStorage.Player.ArcadeTasks[i].Timer == 0)
                    tasks++;
            }
        }

        _taskCount.text = tasks.ToString();

        _coinsOffer.gameObject.SetActive(false);
        _jemOffer.gameObject.SetActive(false);

        AdsManager.HideBanner();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_solmerex")
        {
            Application.OpenURL("http://studio.example");
        }
        else if (btn == "btn_facebook")
        {
            Application.OpenURL("https://www.facebook.com/pages/ExampleStudio/100000000000000");
        }
        else if (btn == "btn_play")
        {
            this.SwitchScreen("map");
        }
        else if (btn == "btn_rate_us")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
