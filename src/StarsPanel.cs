/*
 * Shows in-run progress toward a mission's three star thresholds as a fill bar and three toggles.
 * It recalculates only when GameData.TakedStars changes. Setup clears the display before a run.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
class StarsPanel : ExtMonoBeh
{
    Image _progress;
    int _curStars;
    ExToggle[] _stars = new ExToggle[3];

    public StarsPanel()
    {
    }

    void Awake()
    {
        _progress = GetChild<Image>("pb_progress");
        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i] = GetChild<ExToggle>("star" + i);
        }
    }

    public void Setup()
    {
        _progress.fillAmount = 0;
        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i].IsOn = false;
        }
        _curStars = 0;
    }

    void Update()
    {
        if (_curStars != GameData.TakedStars)
        {
            _curStars = GameData.TakedStars;

            // The bar fills in proportion to the third threshold. For example, 15 stars taken
            // against a Star3 of 30 gives a fill of 0.5.
            _progress.fillAmount = (float)_curStars / GameData.ArcadeMission.Star3;
            _stars[0].IsOn = _curStars >= GameData.ArcadeMission.Star1;
            _stars[1].IsOn = _curStars >= GameData.ArcadeMission.Star2;
            _stars[2].IsOn = _curStars >= GameData.ArcadeMission.Star3;
        }
    }
}
