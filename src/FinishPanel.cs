/// <summary>
/// Finish progress bar, set every frame from the distance the controller reports.
/// </summary>
internal class FinishPanel : ExtMonoBeh
{

    private UnityEngine.UI.Slider _progress;

    private void Awake()
    {
        this._progress = this.GetChild<UnityEngine.UI.Slider>("pb_finish");
        return;
    }

    private void Update()
    {
        // The value is clamped by the slider's own min and max.
        this._progress.value = GameContext.Controller.GetDist();
        return;
    }
}
