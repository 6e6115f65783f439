/*
 * Shape of the JSON result of the pull command, also reused by the push command when it refuses.
 */
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Enums;
using System.Collections.Generic;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class MyBoxPullAllResponseData
{
    public MyBoxDeviceStatus DeviceStatus { get; set; }
    public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
    public List<UpdatedEntity> UpdatedEntities { get; set; }
}
