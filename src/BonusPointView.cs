using UnityEngine;

/// <summary>
/// A place in an arcade block for a bonus (in) or the start of a coin arc (out); Bonus None takes
/// any bonus.
/// </summary>
class BonusPointView : MonoBehaviour
{
    public BonusType Bonus;
    public bool Out;
}
