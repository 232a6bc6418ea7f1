/*
 * Base for named objects that load and save state through JSON nodes.
 */
using UnityEngine;

using utils;

public abstract class IWantSave
{
    public string WanterName { get; protected set; }
    public abstract void Load(JSONNode data);
    public abstract void Save(JSONNode data);
}
