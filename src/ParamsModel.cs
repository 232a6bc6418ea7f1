using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Game-wide prices, rewards and bonus settings, read from <c>data/params</c>.
/// </summary>
internal class ParamsModel
{
    /// <summary>
    /// One arcade bonus: its chance against the others' weights and how long it lasts in seconds
    /// (for Nitro and Break, the share of the meter it fills, 100 = full).
    /// </summary>
    public class BonusParams
    {
        public BonusType Bonus;
        public int Weight;
        public float Duration;
    }

    /// <summary>
    /// A traffic wave of the road; RoadController reads the list but no member of it.
    /// </summary>
    public class Wave
    {
    }

    public int[] HelmetPrice;
    public int[] UmbrellaPrice;
    public int[] SuitPrice;
    public int TaskSpeedupPrice;
    public int[] StarReward;
    public List<Wave> Waves;
    public List<BonusParams> Bonuses;

    public void Load()
    {
        JsonConvert.PopulateObject(Resources.Load<TextAsset>("data/params").text, this);
    }

    public BonusParams GetBonus(BonusType bonus)
    {
        return Bonuses.Find(x => x.Bonus == bonus);
    }
}
