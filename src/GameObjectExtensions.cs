using UnityEngine;

/// <summary>
/// Clones a GameObject beside itself; a prefab asset, having no parent, lands at the scene root.
/// </summary>
static class GameObjectExtensions
{
    public static GameObject Clone(this GameObject go)
    {
        return Helper.Clone(go, go.transform.parent);
    }

    public static T Clone<T>(this GameObject go) where T : Component
    {
        return go.Clone().GetComponent<T>();
    }
}
