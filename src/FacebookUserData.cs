using UnityEngine;
using utils;

/// <summary>
/// One leaderboard user. Active once its name is known; the avatar stays unset (no pictures here).
/// </summary>
internal class FacebookUserData
{
    public string Vid;
    public string Name;
    public int Scores;
    public int Looses;
    public int Coins;
    public int Blocks;
    public bool IsActive;
    public Sprite Avatar;

    /// <summary>
    /// Takes the user's record from a server answer.
    /// </summary>
    public void Update(JSONNode data)
    {
        Vid = data.GetKey("vid", string.Empty);
        Name = data.GetKey("name", string.Empty);
        Scores = data.GetInt("scores", 0);
        Looses = data.GetInt("looses", 0);
        Coins = data.GetInt("coins", 0);
        Blocks = data.GetInt("blocks", 0);
        IsActive = true;
    }
}
