/// <summary>
/// A screen with no behaviour beyond what GuiScreen provides.
/// </summary>
class ArcadeTasksWnd : GuiScreen
{

}
