using utils;

/// <summary>
/// An owned flyer and the level of each of its five upgrades, in the order of FlyerModel.ups.
/// </summary>
internal class UserFlyer
{
    public string Id;
    public int[] Ups = new int[5];

    /// <summary>
    /// Levels already added to the flyer's params, so a second call adds only the new ones.
    /// </summary>
    private readonly int[] _applied = new int[5];

    /// <summary>
    /// Each upgrade level adds its step to the param it names.
    /// </summary>
    public void UpdateParams()
    {
        var flyer = DataStorage.Bugs[Id];
        for (var i = 0; i < flyer.ups.Count; i++)
        {
            var up = flyer.ups[i];
            flyer.SetParamVal(up.param, flyer.GetParamVal(up.param) + (Ups[i] - _applied[i]) * up.step);
            _applied[i] = Ups[i];
        }
    }

    public void Load(JSONNode data)
    {
        Id = data.GetKey("id", string.Empty);
        for (var i = 0; i < Ups.Length; i++)
        {
            Ups[i] = data.GetInt("up" + i, 0);
        }
    }

    public JSONNode Save()
    {
        var data = JSON.Parse("{}");
        data.Add("id", Id);
        for (var i = 0; i < Ups.Length; i++)
        {
            data.Add("up" + i, Ups[i]);
        }
        return data;
    }
}
