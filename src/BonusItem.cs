/*
 * Shows a timed bonus icon whose progress image drains as its time runs out. Setup picks the
 * sprites, Take starts the countdown, and the owner calls DoUpdate each frame to learn when the
 * bonus has ended.
 */
using UnityEngine.UI;

internal class BonusItem : ExtMonoBeh
{

    private Image _bkg;
    private Image _progress;

    private float _timer;
    private float _duration;

    private void Awake()
    {
        this._bkg = this.GetChild<Image>("ico_bkg");
        this._progress = this.GetChild<Image>("pb");
    }

    public void Setup(BonusType bonus)
    {
        // Nitro and Break keep whatever sprites are already set.
        if (bonus == BonusType.Nitro || bonus == BonusType.Break)
        {
            return;
        }
        this._bkg.sprite = ResStorage.GetSprite("icons/boost/buster" + bonus + "_2");
        this._progress.sprite = ResStorage.GetSprite("icons/boost/buster" + bonus + "_1");
    }

    public void Take(float duration)
    {
        this.Visible = true;
        this._duration = duration;
        this._timer = this._duration;
        this._progress.fillAmount = 1f;
    }

    /// <summary>
    /// Example: with duration 5, after 2 seconds the timer is 3 and the fill is 0.6. Returns true
    /// only once the timer drops below zero.
    /// </summary>
    public bool DoUpdate(float dt)
    {
        this._timer = this._timer - dt;
        if (this._timer <= 0f)
        {
            this._progress.fillAmount = 0f;
        }
        else
        {
            this._progress.fillAmount = this._timer / this._duration;
        }
        return this._timer < 0f;
    }
}
