/// <summary>
/// A view element shown and hidden through Visible.
/// </summary>
class Animatroller : ExtMonoBeh
{
}
