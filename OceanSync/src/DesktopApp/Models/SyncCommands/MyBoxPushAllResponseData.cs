/*
 * JSON result of a completed push: device and subscription status only.
 */
using OceanSync.Core.Enums;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class MyBoxPushAllResponseData
{
    public MyBoxDeviceStatus DeviceStatus { get; set; }
    public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
}
