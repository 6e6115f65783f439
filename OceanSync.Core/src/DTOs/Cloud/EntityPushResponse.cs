/*
 * Reply to an entity push that echoes RequestId and gives the cloud id, version and hash, a
 * numeric ErrorCode (readable through the Error extension), and device and subscription status.
 */
using System;
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs.Cloud;

public class EntityPushResponse
{
    public Guid RequestId { get; set; }
    public string CloudEntityHash { get; set; }
    public Guid CloudEntityId { get; set; }
    public int CloudEntityVersion { get; set; }
    public int ErrorCode { get; set; }
    public string ErrorMessage { get; set; }
    public DateTime CloudLastPushDate { get; set; }
    public MyBoxDeviceStatus DeviceStatus { get; set; }
    public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
}
