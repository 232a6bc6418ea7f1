using System.Collections.Generic;
using utils;

/// <summary>
/// A race level: its achievement, star thresholds, road look and the blocks placed along it.
/// </summary>
internal class LevelModel
{
    /// <summary>
    /// A road block: prefab <c>blocks/&lt;prefab&gt;</c> placed at z = dist.
    /// </summary>
    public class Block
    {
        public string prefab;
        public float dist;
    }

    public string Name;
    /// <summary>
    /// Kind of the level's achievement, a key AchievController knows, e.g. "coins".
    /// </summary>
    public string Achiev;
    public int AchievVal;
    public int Star1;
    public int Star2;
    public int Star3;
    /// <summary>
    /// Road chunk prefab <c>enveronment/siding/&lt;Siding&gt;</c>.
    /// </summary>
    public string Siding;
    public float Dist;
    /// <summary>
    /// Hour of the day, 0 to 24.
    /// </summary>
    public float Daytime;
    public int Mode;
    public int CoinsCount;
    public int HelmetCount;
    public int UmbrellaCount;
    public List<Block> Blocks = new List<Block>();

    public void Load(JSONNode data)
    {
        Name = data.GetKey("Name", string.Empty);
        Achiev = data.GetKey("Achiev", string.Empty);
        AchievVal = data.GetInt("AchievVal", 0);
        Star1 = data.GetInt("Star1", 0);
        Star2 = data.GetInt("Star2", 0);
        Star3 = data.GetInt("Star3", 0);
        Siding = data.GetKey("Siding", string.Empty);
        Dist = data.GetFloat("Dist", 0f);
        Daytime = data.GetFloat("Daytime", 12f);
        Mode = data.GetInt("Mode", 0);
        CoinsCount = data.GetInt("CoinsCount", 0);
        HelmetCount = data.GetInt("HelmetCount", 0);
        UmbrellaCount = data.GetInt("UmbrellaCount", 0);
        var blocks = data.GetArray("Blocks");
        for (var i = 0; i < blocks.Count; i++)
        {
            Blocks.Add(new Block { prefab = blocks[i].GetKey("prefab", string.Empty), dist = blocks[i].GetFloat("dist", 0f) });
        }
    }
}
