/*
 * Holds one mode's best results. Load reads them from a save node, using zero or false for missing
 * members, and Save writes them back under the same keys, so loading a saved node gives the same
 * values.
 */
using utils;

/// <summary>
/// Best run of one mode: a level name, "arcade" or "survivel" plus the set.
/// </summary>
internal class LevelScores
{
    public int Scores;
    public float Achiev;
    public bool IsComplete;
    public bool[] Rewarded = new bool[3];
    public int Loose;
    public int Coins;
    public int Blocks;

    public void Load(JSONNode data)
    {
        Scores = data.GetInt("scores", 0);
        Achiev = data.GetFloat("achiev", 0f);
        IsComplete = data.GetBool("complete", false);
        // The three reward flags are stored as rewarded0, rewarded1 and rewarded2. The loop ties
        // the number of keys to the array length.
        for (var i = 0; i < Rewarded.Length; i++)
        {
            Rewarded[i] = data.GetBool("rewarded" + i, false);
        }
        Loose = data.GetInt("loose", 0);
        Coins = data.GetInt("coins", 0);
        Blocks = data.GetInt("blocks", 0);
    }

    public JSONNode Save()
    {
        // Save builds a new empty object on each call, so it never changes a node it returned
        // earlier.
        var data = JSON.Parse("{}");
        data.Add("scores", Scores);
        data.Add("achiev", Achiev);
        data.Add("complete", IsComplete);
        for (var i = 0; i < Rewarded.Length; i++)
        {
            data.Add("rewarded" + i, Rewarded[i]);
        }
        data.Add("loose", Loose);
        data.Add("coins", Coins);
        data.Add("blocks", Blocks);
        return data;
    }

    /// <summary>
    /// Shown as the best score.
    /// </summary>
    public override string ToString()
    {
        return Scores.ToString();
    }
}
