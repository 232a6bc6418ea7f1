/// <summary>
/// An arcade task: reach Value on the task's kind in the level <c>levels/&lt;Level&gt;</c>, for
/// Reward jems.
/// </summary>
internal class ArcadeTaskModel
{
    public ArcadeTaskType Type;
    public int Reward;
    public int Value;
    public string Level = string.Empty;

    public bool IsDodge()
    {
        return Type == ArcadeTaskType.DodgeBike || Type == ArcadeTaskType.DodgeCar || Type == ArcadeTaskType.DodgeBus;
    }
}
