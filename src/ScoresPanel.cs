/*
 * Counts the shown score up toward the game's current score each frame and never counts down.
 * Reset is needed when a new run starts from zero.
 */
using UnityEngine;
using UnityEngine.UI;

class ScoresPanel : ExtMonoBeh
{
    Text _val;
    int _curScores;

    public ScoresPanel()
    {
    }

    void Awake()
    {
        _val = GetChild<Text>("txt_score");
    }

    void Update()
    {
        if (GameContext.Instance.CurScores > _curScores)
        {
            // The value moves a deltaTime fraction of the gap each frame. For example, 0 toward
            // 1000 at dt 0.016 gives 16. Near the end, 998 toward 1000 rounds back to 998, so the
            // fallback step of 1 keeps it moving to 999.
            float v = Mathf.Lerp(_curScores, GameContext.Instance.CurScores, 1 * Time.deltaTime);
            if (Mathf.RoundToInt(v) == _curScores)
                _curScores++;
            else
                _curScores = Mathf.RoundToInt(v);

            _val.text = _curScores.ToString();
        }
    }

    public void Reset()
    {
        _curScores = 0;
        _val.text = "0";
    }
}
