/*
 * Push-all reply carrying only device and subscription status beyond the common response fields.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class MyBoxPushAllResponseDto : BaseCommandResponseDto
{
    public MyBoxDeviceStatus DeviceStatus { get; set; }
    public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
}
