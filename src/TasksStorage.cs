using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Pools new tasks are drawn from: survival tasks from <c>data/tasks</c>, arcade tasks from
/// <c>data/arcade_tasks</c>.
/// </summary>
internal static class TasksStorage
{
    public static List<UserTask> Tasks;
    public static List<ArcadeTaskModel> ArcadeTasks;

    public static void Load()
    {
        Tasks = JsonConvert.DeserializeObject<List<UserTask>>(Resources.Load<TextAsset>("data/tasks").text);
        ArcadeTasks = JsonConvert.DeserializeObject<List<ArcadeTaskModel>>(Resources.Load<TextAsset>("data/arcade_tasks").text);
    }
}
