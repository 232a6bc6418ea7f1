/// <summary>
/// A mission: played on prefab Prefab, won with stars at thresholds Star1..Star3.
/// </summary>
internal class ALevelModel
{
    public string Name;
    /// <summary>
    /// "coin", "jem" or "fly" (paid as jems); empty for a mission with no reward.
    /// </summary>
    public string Reward;
    public int RewardVal;
    /// <summary>
    /// Mission stars needed to play it; 0 never locks.
    /// </summary>
    public int ReqStars;
    /// <summary>
    /// Mission that must have a score first; empty for none.
    /// </summary>
    public string ReqLevel;
    public int Star1;
    public int Star2;
    public int Star3;
    /// <summary>
    /// Resources path with a folder, e.g. "missions/mission0".
    /// </summary>
    public string Prefab;
}
