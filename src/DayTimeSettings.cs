/// <summary>
/// Sets the scene's look for an hour of the day (0 to below 24).
/// </summary>
static class DayTimeSettings
{
    public static void ApplyClock(float hours)
    {
        SkyView.SetTime(hours);
    }
}
