using utils;

/// <summary>
/// Record of one mission: the stars taken and whether its reward was paid.
/// </summary>
internal class ALevelScores
{
    public int Scores;
    public bool Rewarded;

    public void Load(JSONNode data)
    {
        Scores = data.GetInt("scores", 0);
        Rewarded = data.GetBool("rewarded", false);
    }

    public JSONNode Save()
    {
        var data = JSON.Parse("{}");
        data.Add("scores", Scores);
        data.Add("rewarded", Rewarded);
        return data;
    }
}
