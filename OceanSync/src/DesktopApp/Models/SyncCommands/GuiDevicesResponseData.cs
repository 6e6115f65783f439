/*
 * Integer device id returned by a device registration.
 */
namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GuiDevicesResponseData
{
    public int GuiDeviceId { get; set; }
}
