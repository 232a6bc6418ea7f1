using System.Collections.Generic;

/// <summary>
/// A set of levels played in order; Name is a language key.
/// </summary>
internal class SetModel
{
    public string Name;
    public List<LevelModel> Levels = new List<LevelModel>();
}
