using UnityEngine;

/// <summary>
/// The cloud object the game scene can hold (GameContext.Cloud); nothing drives it.
/// </summary>
class CloudView : MonoBehaviour
{
}
