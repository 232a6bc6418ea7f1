using System;
using UnityEngine.Events;

/// <summary>
/// Sends the player's id, name and leaderboard record, and fills FacebookData.Users with the top list
/// the server answers; then calls onDone.
/// </summary>
internal class CmdLogin : NetGetCommand
{
    private readonly UnityAction _onDone;

    public CmdLogin(UnityAction onDone = null)
    {
        _onDone = onDone;
    }

    protected override string GetUrl()
    {
        var player = DataStorage.Player;
        var sc = player.GetScoresForTop();
        return "bp?w=login&vid=" + Uri.EscapeDataString(player.Vid)
               + "&name=" + Uri.EscapeDataString(player.Name)
               + "&scores=" + sc.Scores + "&looses=" + sc.Loose + "&coins=" + sc.Coins + "&blocks=" + sc.Blocks;
    }

    protected override void OnComplete()
    {
        if (Success)
        {
            FacebookData.Load(Payload.GetArray("users"));
            if (_onDone != null)
            {
                _onDone();
            }
        }
        base.OnComplete();
    }
}
