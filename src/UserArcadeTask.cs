using utils;

/// <summary>
/// An arcade task slot. A task of type None is an empty slot that gets a new task once Timer (unix
/// seconds) has passed.
/// </summary>
internal class UserArcadeTask
{
    public ArcadeTaskModel Task = new ArcadeTaskModel();
    public long Timer;
    public bool IsComplete;

    public void Load(JSONNode data)
    {
        Task = new ArcadeTaskModel
        {
            Type = data.GetEnum("type", ArcadeTaskType.None),
            Value = data.GetInt("value", 0),
            Reward = data.GetInt("reward", 0),
            Level = data.GetKey("level", string.Empty)
        };
        Timer = long.Parse(data.GetKey("timer", "0"));
        IsComplete = data.GetBool("complete", false);
    }

    public JSONNode Save()
    {
        var data = JSON.Parse("{}");
        data.Add("type", Task.Type.ToString());
        data.Add("value", Task.Value);
        data.Add("reward", Task.Reward);
        data.Add("level", Task.Level);
        data.Add("timer", Timer.ToString());
        data.Add("complete", IsComplete);
        return data;
    }
}
