using System;
using System.Collections.Generic;

/// <summary>
/// A flyer's price and params, read from <c>params/&lt;id&gt;</c>. Field names are the JSON keys and the
/// param names of ups.
/// </summary>
[Serializable]
internal class FlyerModel
{
    [Serializable]
    public class Upgrade
    {
        /// <summary>
        /// Name of the float field it raises.
        /// </summary>
        public string param;
        /// <summary>
        /// Number of levels.
        /// </summary>
        public int count;
        /// <summary>
        /// Added to the param per level.
        /// </summary>
        public float step;
    }

    public string id;
    public string name;
    public int price;

    public float start_speed;
    public float max_speed;
    public float min_speed;
    public float acc;
    public float acc_break;
    public float nitro;
    public float turbulent;
    public float handling;
    public float rain_handling;
    public float umbrella_handling;
    public float dodge_score;
    public float zero_score_speed;

    public List<Upgrade> ups;

    public float GetParamVal(string param)
    {
        return (float)GetType().GetField(param).GetValue(this);
    }

    public void SetParamVal(string param, float val)
    {
        GetType().GetField(param).SetValue(this, val);
    }
}
