/*
 * Fills one level tile: lock state, three progress stars, the level number, the achievement icon
 * and the score. It also forwards play and achievement clicks to the listeners. Setup relies on
 * the children and button wiring that Awake sets up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

class LevelItem : ExtMonoBeh
{
    public UnityAction<int> OnPlay;
    public UnityAction<int> OnAchiev;

    private readonly Image[] _stars = new Image[3];
    private Image _lock;
    private Image _unlock;
    private Button _play;
    private Button _achiev;
    private Text _number;
    private Material _grayscale;
    private int _num;

    private void Awake()
    {
        _lock = this.GetChild<Image>("lock");
        _play = this.GetChild<Button>("btn_play");
        _achiev = this.GetChild<Button>("btn_achiv");
        _stars[0] = this.GetChild<Image>("star0");
        _stars[1] = this.GetChild<Image>("star1");
        _stars[2] = this.GetChild<Image>("star2");
        _unlock = this.GetChild<Image>("unlock");
        _play.onClick.AddListener(OnItemClick);
        _achiev.onClick.AddListener(OnAchievClick);
    }

    private void OnItemClick()
    {
        // _num is 1-based, so listeners receive the zero-based level index.
        OnPlay.Invoke(_num - 1);
    }

    private void OnAchievClick()
    {
        OnAchiev.Invoke(_num - 1);
    }

    public void Setup(LevelModel level, int num)
    {
        _num = num;
        var scores = 0;
        // A level is locked while the previous level in the current set (index num - 2) has zero
        // scores. Level 1 has no predecessor and is never locked.
        var prevLevel = _num <= 1 ? null : LevelStorage.Sets[GameData.Set].Levels[_num - 2];
        var locked = prevLevel != null && DataStorage.Player.GetScores(prevLevel.Name).Scores == 0;
        _lock.gameObject.SetActive(locked);
        _unlock.gameObject.SetActive(!locked);
        if (!locked)
        {
            var score = DataStorage.Player.GetScores(level.Name);
            scores = score.Scores;
            _stars[0].enabled = scores > 0;
            // Each star fills over its own score band unless already rewarded. With Star1 100,
            // Star2 300 and 200 scores, star 0 is full, star 1 shows with fill (200 - 100) / 200 =
            // 0.5, and star 2 stays hidden.
            _stars[0].fillAmount = score.Rewarded[0] ? 1f : (float)scores / level.Star1;
            _stars[1].enabled = score.Rewarded[1] || (scores > 0 && scores >= level.Star1);
            _stars[1].fillAmount = score.Rewarded[1] ? 1f : (float)(scores - level.Star1) / (level.Star2 - level.Star1);
            _stars[2].enabled = score.Rewarded[2] || (scores > 0 && scores >= level.Star2);
            _stars[2].fillAmount = score.Rewarded[2] ? 1f : (float)(scores - level.Star2) / (level.Star3 - level.Star2);
        }

        var activeObject = locked ? _lock.gameObject : _unlock.gameObject;
        // The lock and unlock views each hold their own number text, so the text is looked up
        // under whichever view is active.
        _number = Helper.GetChild<Text>(activeObject, "txt_number");
        _number.text = num.ToString();
        if (!locked)
        {
            var icon = Helper.GetChild<Image>(_unlock.gameObject, "icon");
            if (_grayscale == null)
            {
                // The icon's first material is cached so it can be restored after being cleared to
                // null for completed levels.
                _grayscale = icon.material;
            }
            var txtAchiv = Helper.GetChild<Text>(_unlock.gameObject, "txt_achiv");
            icon.sprite = ResStorage.GetSprite("icons/achievs/" + level.Achiev);
            txtAchiv.text = Mathf.RoundToInt(DataStorage.Player.GetScores(level.Name).Achiev) + "/" + level.AchievVal;
            var complete = DataStorage.Player.GetScores(level.Name).IsComplete;
            icon.material = complete ? null : _grayscale;
            var txtScores = Helper.GetChild<Text>(_unlock.gameObject, "txt_val_score");
            txtScores.text = scores.ToString();
        }
    }
}
