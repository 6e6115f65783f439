/*
 * Alert kinds carried in event arguments; it has one member.
 */
namespace OceanSync.DesktopApp.Models.EventArguments {
    public enum Alerts {
        OceanNextNotListening
    }
}
