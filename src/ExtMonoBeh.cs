using UnityEngine;

/// <summary>
/// MonoBehaviour with the game's shortcuts: show state, child lookup by name and sibling clones.
/// </summary>
public class ExtMonoBeh : MonoBehaviour
{
    /// <summary>
    /// The object's own active flag; setting it only (de)activates the object.
    /// </summary>
    public bool Visible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    /// <summary>
    /// The first object below this one (inactive ones too) with that name and a T, or null.
    /// </summary>
    public T GetChild<T>(string name) where T : Component
    {
        return Helper.GetChild<T>(gameObject, name);
    }

    /// <summary>
    /// A copy of this object beside it, with the same active state.
    /// </summary>
    public T Clone<T>() where T : Component
    {
        return gameObject.Clone<T>();
    }
}
