/// <summary>
/// Resources the player owns.
/// </summary>
internal enum ResType
{
    Coin,
    Jem
}

/// <summary>
/// Where a resource was gained or spent.
/// </summary>
internal enum ResPlace
{
    Ads,
    ArcadeEnd,
    Continue,
    EndAds,
    Equip,
    Race,
    RaceEnd,
    Stars,
    Store,
    SurviveEnd,
    Task,
    Upgrade
}

/// <summary>
/// Gear in an equip slot; None is an empty slot, so it must stay 0.
/// </summary>
internal enum Equip
{
    None,
    Helmet,
    Umbrella,
    Overall
}

/// <summary>
/// Exactly nine values from 0, since bonus pools and arrays are indexed by the value.
/// </summary>
internal enum BonusType
{
    None,
    Coin,
    Star,
    Helmet,
    Umbrella,
    X2,
    Magnet,
    Nitro,
    Break
}

/// <summary>
/// None keeps the car already under the obstacle; Default means no dodge.
/// </summary>
internal enum CarType
{
    None,
    Default,
    Coin,
    Helmet,
    Umbrella,
    Car,
    Bike,
    Bus
}

/// <summary>
/// The first six values are the rows of RunnerController's bend table; Random is never one of them.
/// </summary>
internal enum BendDir
{
    Top = 0,
    TopLeft = 1,
    South = 2,
    Bottom = 3,
    BottomRight = 4,
    TopRight = 5,
    Random = 6
}

internal enum GameRunMode
{
    Arcade,
    Survive
}

/// <summary>
/// Continues is the same choice as Continue.
/// </summary>
public enum LooseItemType
{
    Restart,
    Continue,
    ContinueAd,
    Continues = Continue
}

/// <summary>
/// First is the unrecorded default; the recorded tutorials lie from Attack up to Last.
/// </summary>
internal enum Tutor
{
    First = 0,
    Attack,
    Last
}

internal enum BeeColliderType
{
    Dead,
    Max
}

/// <summary>
/// Undefined is the same value as None: an empty task slot.
/// </summary>
internal enum TaskType
{
    None,
    Undefined = None,
    TakeScores,
    NoBreak
}

/// <summary>
/// None is an empty arcade task slot.
/// </summary>
internal enum ArcadeTaskType
{
    None,
    DodgeBike,
    DodgeCar,
    DodgeBus
}
