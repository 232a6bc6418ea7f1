/*
 * New-best panel in the end popup. It shows the run's score, and its hide button hides the panel
 * and shows the parent's node_result.
 */
using UnityEngine;
using UnityEngine.UI;

class NodeEndBest : GuiScreen
{
    private Text _bestScore;

    public NodeEndBest()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();

        _bestScore = this.GetChild<Text>("txt_best_scores_val");
    }

    protected override void OnShow()
    {
        base.OnShow();

        // The score is read on every show rather than at start, so each run's value appears.
        _bestScore.text = GameData.Scores.ToString();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_hide_best")
        {
            Visible = false;
            Parent.ShowNode("node_result");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
