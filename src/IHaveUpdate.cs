/// <summary>
/// Something ticked each frame until it reports that it has finished.
/// </summary>
interface IHaveUpdate
{
    /// <summary>
    /// Advances by dt seconds; returns true when finished.
    /// </summary>
    bool DoUpdate(float dt);
}
