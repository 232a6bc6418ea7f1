using UnityEngine;

/// <summary>
/// Measures the current level achievement or arcade task during a run. The kind is a key such as
/// "coins" or "dodge_bus"; each counter adds only when it matches the kind, and a higher value is
/// always the better one.
/// </summary>
internal class AchievController
{
    private string _kind;
    private float _value;

    public bool BreakUsed { get; private set; }

    /// <summary>
    /// "no_break" reads 1 until the brake is first used, then 0.
    /// </summary>
    public float Value
    {
        get { return _kind == "no_break" ? (BreakUsed ? 0 : 1) : _value; }
    }

    /// <summary>
    /// Starts a new run with this kind; it is the only reset between runs.
    /// </summary>
    public void Setup(string achiev)
    {
        _kind = achiev;
        _value = 0;
        BreakUsed = false;
    }

    /// <summary>
    /// A dodge task counts dodges of its vehicle type, e.g. DodgeBike counts as "dodge_bike".
    /// </summary>
    public void Setup(ArcadeTaskType type)
    {
        Setup(type == ArcadeTaskType.DodgeBike ? "dodge_bike" : type == ArcadeTaskType.DodgeCar ? "dodge_car"
            : type == ArcadeTaskType.DodgeBus ? "dodge_bus" : type.ToString());
    }

    public bool IsComplete(float target)
    {
        return Value >= target;
    }

    public static float GetBest(string achiev, float current, float stored)
    {
        return Mathf.Max(current, stored);
    }

    /// <summary>
    /// "speed" keeps the top speed of the run.
    /// </summary>
    public void SetVelocity(float vel)
    {
        if (_kind == "speed" && vel > _value)
        {
            _value = vel;
        }
    }

    public void DoBreak(float dt)
    {
        BreakUsed = true;
    }

    public void UseNitro(float dt)
    {
        Add("nitro", dt);
    }

    public void UseHelmet(CarType car)
    {
        Add("helmet", 1);
    }

    public void Turbulent()
    {
        Add("turbulent", 1);
    }

    /// <summary>
    /// Counts one dodge under "dodge_" + the vehicle type, e.g. "dodge_car" for CarType.Car.
    /// </summary>
    public void DodgeCar(CarType car, int score)
    {
        Add("dodge_" + car.ToString().ToLower(), 1);
    }

    public void Electricity(float mp)
    {
        Add("electricity", 1);
    }

    public void UseUmbrella()
    {
        Add("umbrella", 1);
    }

    public void AddTime(float dt)
    {
        Add("time", dt);
    }

    public void TakeCoin()
    {
        Add("coins", 1);
    }

    private void Add(string kind, float val)
    {
        if (_kind == kind)
        {
            _value += val;
        }
    }
}
