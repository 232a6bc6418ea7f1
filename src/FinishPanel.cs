/*
 * Each frame, the finish slider shows the distance from GameContext.Controller.GetDist.
 */
using UnityEngine.UI;

internal class FinishPanel : ExtMonoBeh
{

    private Slider _progress;

    private void Awake()
    {
        this._progress = this.GetChild<Slider>("pb_finish");
    }

    private void Update()
    {
        this._progress.value = GameContext.Controller.GetDist();
    }
}
