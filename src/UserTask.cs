using utils;

/// <summary>
/// A survival task slot. Type None is an empty slot that gets a new task once Timer (unix seconds)
/// has passed.
/// </summary>
internal class UserTask
{
    public TaskType Type;
    public long Timer;
    public int Progress;
    public int Value;
    public int Reward;

    public void Load(JSONNode data)
    {
        Type = data.GetEnum("type", TaskType.None);
        Timer = long.Parse(data.GetKey("timer", "0"));
        Progress = data.GetInt("progress", 0);
        Value = data.GetInt("value", 0);
        Reward = data.GetInt("reward", 0);
    }

    public JSONNode Save()
    {
        var data = JSON.Parse("{}");
        data.Add("type", Type.ToString());
        data.Add("timer", Timer.ToString());
        data.Add("progress", Progress);
        data.Add("value", Value);
        data.Add("reward", Reward);
        return data;
    }
}
