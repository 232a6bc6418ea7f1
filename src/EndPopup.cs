/*
 * End-of-run popup that pauses car sounds on show, picks the mission, plain or task end node, and,
 * under an arcade controller, stores a provisional score at once. ShowResult later hides both end
 * nodes and shows either the best-score node, saving the new record, or the plain result node.
 * Both paths build the same score key from the level name, the arcade flag or the survival set, so
 * the provisional save and the final comparison target one record.
 */
using UnityEngine;
using UnityEngine.UI;

class EndPopup : GuiScreen
{
    private NodeEnd _nodeEnd;
    private NodeEndTask _taskEnd;

    public EndPopup()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
        _nodeEnd = GetNode<NodeEnd>();
        _taskEnd = GetNode<NodeEndTask>();
    }

    protected override void OnShow()
    {
        base.OnShow();
        GameContext.Controller.CarsSoundPause(true);
        if (GameData.ArcadeMission != null)
            ShowNode ("node_mission_end");
        else if (GameData.ArcadeTask == null)
            ShowNode(_nodeEnd);
        else
            ShowNode(_taskEnd);
        TempSaveScores();
    }

    public void ShowResult()
    {
        _nodeEnd.Visible = false;
        _taskEnd.Visible = false;
        string mode;
        if (GameData.LevelData != null)
            mode = GameData.LevelData.Name;
        else if (DataLoader.IsArcade)
            mode = "arcade";
        else
            mode = "survivel" + GameData.Set;
        var arc = GameContext.Controller as ArcadeController;
        // Example: 50 points over a stored 40 first saves 49 on show, then 50 >= 49 here shows
        // node_best and saves 50. Without an arcade controller the result node always shows.
        if (GameData.Scores >= DataStorage.Player.GetScores(mode).Scores && arc != null)
        {
            ShowNode("node_best");
            DataStorage.Player.SaveScores(mode, GameData.Scores, 0f, false, GameData.ContinueCounter, GameData.TakedCoins, arc.Blocks);
            Saver.DoSave();
            DataStorage.Player.SyncScores();
        } 
        else
            ShowNode("node_result");
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("arcade:result", GameData.Scores);
    }

    private void TempSaveScores()
    {
        var arc = GameContext.Controller as ArcadeController;
        if (arc == null)
            return;

        string mode;
        if (GameData.LevelData != null)
            mode = GameData.LevelData.Name;
        else if (DataLoader.IsArcade)
            mode = "arcade";
        else
            mode = "survivel" + GameData.Set;

        var res = GameData.Scores - 1;
        if (res >= DataStorage.Player.GetScores(mode).Scores)
        {
            DataStorage.Player.SaveScores(mode, res, 0f, false, GameData.ContinueCounter, GameData.TakedCoins, arc.Blocks);
            Saver.DoSave();
            DataStorage.Player.SyncScores();
        }
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("arcade:tresult", res);
    }
}
