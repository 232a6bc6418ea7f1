/// <summary>
/// The build's version, shown in the menu.
/// </summary>
static class CurrentBundleVersion
{
    public static string Version = "1.0";
}
