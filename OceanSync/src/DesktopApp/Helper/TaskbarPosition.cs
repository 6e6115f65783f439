/*
 * Taskbar screen edges; Unknown is -1, so Left starts at 0.
 */
namespace OceanSync.DesktopApp.Helper
{
    public enum TaskbarPosition
    {
        Unknown = -1,
        Left,
        Top,
        Right,
        Bottom,
    }
}
