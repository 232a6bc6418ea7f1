/*
 * Sums the stars and completed achievements over every level of one level set and shows both
 * totals.
 */
using UnityEngine;
using UnityEngine.UI;

class SetItem : ExtMonoBeh {
    /// <summary>
    /// This is an index into LevelStorage.Sets and is set in the inspector.
    /// </summary>
    [SerializeField]
    int _set;
    Text _achievs, _stars;

    void Awake () {
        _achievs = GetChild<Text> ("txt_set_achiv");
        _stars = GetChild<Text> ("txt_set_stars");
    }

    public void Setup()
    {
        int achievs = 0, stars = 0;
        for (int i = 0; i < LevelStorage.Sets[_set].Levels.Count; i++)
        {
            var level = LevelStorage.Sets[_set].Levels[i];
            var scores = DataStorage.Player.GetScores(level.Name);
            int s = scores.Scores;
            // Levels with a score of 0 add nothing. A star counts if it was rewarded before or the
            // score reaches its threshold. For example, thresholds 100/200/300 with a score of 250
            // and nothing rewarded give 2 stars.
            if (s > 0)
            {
                if (scores.Rewarded[0] || s >= level.Star1)
                    stars++;
                if (scores.Rewarded[1] || s >= level.Star2)
                    stars++;
                if (scores.Rewarded[2] || s >= level.Star3)
                    stars++;

                if (DataStorage.Player.GetScores(level.Name).IsComplete)
                    achievs++;
            }
        }

        _achievs.text = achievs.ToString();
        _stars.text = stars.ToString();
    }
}
