using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The arcade block list from Resources "arcade/blocks": prefab names under "arcade/", the blocks
/// in play order and the environment blocks drawn at random between them.
/// </summary>
internal class Blocks
{
    public List<string> Items = new List<string>();
    public List<string> Envs = new List<string>();

    public static Blocks Load()
    {
        return JsonUtility.FromJson<Blocks>(Resources.Load<TextAsset>("arcade/blocks").text);
    }
}
