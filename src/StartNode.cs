/*
 * Pre-race countdown shown inside the game window. On show, it starts a coroutine that shows 3, 2,
 * 1 and go in turn, and fills in the level's achievement line, with the icon greyed until that
 * level is complete. When the countdown ends, the node hides and the bee starts. Pressing equip
 * during the countdown stops the coroutine and opens the shop instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

internal class StartNode : GuiScreen
{
	private readonly Image[] _starts = new Image[4];

    private Text    _achievDesc;
    private Image   _achievIcon;

	private GameWnd _game;

    private Material _grayscale;

    private Coroutine _showStarts;

	public StartNode()
	{
	}

	protected override void OnStart()
	{
        base.OnStart();

		// The array order is the display order, so index 0 holds the image named 3 and index 3
		// holds the go image.
		this._starts[0] = this.GetChild<Image>("3");
        this._starts[1] = this.GetChild<Image>("2");
        this._starts[2] = this.GetChild<Image>("1");
		this._starts[3] = this.GetChild<Image>("go");

        _achievDesc = this.GetChild<Text >("txt_achiv");
        _achievIcon = this.GetChild <Image > ("icon_achiv");

        // Keeps the icon's initial material so it can be put back after being set to null.
        _grayscale = _achievIcon.material;
	}

    protected override void OnShow()
    {
        base.OnShow();

        _game = this.Parent as GameWnd;

        _showStarts = StartCoroutine(this.ShowStarts());

        LevelModel lvl = GameData.LevelData;

        if (lvl != null)
        {
            _achievIcon.sprite = ResStorage.GetSprite("icons/achievs/" + lvl.Achiev);
            _achievDesc.text = string.Format(Lang.Get("achiev_" + lvl.Achiev), lvl.AchievVal);
            _achievDesc.gameObject.SetActive(true);
            bool achiev = DataStorage.Player.GetScores(lvl.Name).IsComplete;
            // A null material makes the image use its default material, so the icon appears in
            // colour once the level is complete.
            _achievIcon.material = achiev ? null : _grayscale;
        }
        else
        {
            _achievDesc.gameObject.SetActive(false);
        }
    }

    private IEnumerator ShowStarts()
	{
		var btn = this.GetChild<Button>("btn_equip");
        // The equip button can only be used while the countdown runs, and it is disabled again at
        // the end.
        btn.interactable = true;

        GameContext.Controller.Bee.Visible = false;

		var wait0 = 0.4f;
		var wait1 = 0.3f;

        // The last countdown's fades are undone, so every digit shows again.
        for (var i = 0; i < this._starts.Length; i++)
            this._starts[i].CrossFadeAlpha(1.0f, 0.0f, false);

        // Each step shows one image for wait0 (0.6 s for the first) and fades it over 95% of
        // wait1, so the fade ends just before the next image replaces it. The whole countdown
        // lasts 0.6 + 3 × 0.4 + 4 × 0.3 = 3.0 s.
        this._starts[0].enabled = true;
        this._starts[1].enabled = false;
        this._starts[2].enabled = false;
        this._starts[3].enabled = false;

		yield return new WaitForSeconds(wait0 * 1.5f);
		this._starts[0].CrossFadeAlpha(0.0f, wait1 * 0.95f, false);
		yield return new WaitForSeconds(wait1);

		this._starts[0].enabled = false;
        this._starts[1].enabled = true;
        this._starts[2].enabled = false;
		this._starts[3].enabled = false;

		yield return new WaitForSeconds(wait0);
        this._starts[1].CrossFadeAlpha(0.0f, wait1 * 0.95f, false);
		yield return new WaitForSeconds(wait1);

		this._starts[0].enabled = false;
        this._starts[1].enabled = false;
        this._starts[2].enabled = true;
		this._starts[3].enabled = false;

		yield return new WaitForSeconds(wait0);
        this._starts[2].CrossFadeAlpha(0.0f, wait1 * 0.95f, false);
		yield return new WaitForSeconds(wait1);

		this._starts[0].enabled = false;
        this._starts[1].enabled = false;
        this._starts[2].enabled = false;
		this._starts[3].enabled = true;

		yield return new WaitForSeconds(wait0);
		this._starts[3].CrossFadeAlpha(0.0f, wait1 * 0.95f, false);
		yield return new WaitForSeconds(wait1);

		btn.interactable = false;

		this.DelayedHideNode();

        // The bee stays hidden for the whole countdown and is only shown and started once it has
        // finished.
        GameContext.Controller.Bee.Visible = true;
        GameContext.Controller.Bee.GameStart();
	}

	protected override void OnBtnClick(string btn, ClickAction action)
	{
		if (btn == "btn_equip")
		{
			// Stopping the coroutine skips its ending, so the node is not hidden through
			// DelayedHideNode and the bee is not shown or started here.
			this.StopCoroutine(_showStarts);

			this._game.ShowShop();
			this.Visible = false;
		}
		else
		{
			base.OnBtnClick(btn, action);
		}
	}
}
