namespace OceanSync.DesktopApp.Helper;

/// <summary>
/// Material Design icon names passed as the icon of a status or notification; the views show a
/// blank placeholder for each.
/// </summary>
public static class Icons
{
    public const string check = "check";
    public const string cloud_alert = "cloud_alert";
    public const string cloud_check = "cloud_check";
    public const string cloud_sync = "cloud_sync";
    public const string pause_circle = "pause_circle";
    public const string timer_sand = "timer_sand";
}
