/*
 * Carries one untyped entity for upload, tagged with its EntityType, a request id, the sending
 * device's fingerprint and an API version.
 */
using System;
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs.Cloud;

public class EntityPushRequest
{
    public EntityType EntityType { get; set; }
    public object Entity { get; set; }
    public Guid RequestId { get; set; }
    public Guid DeviceFingerprint { get; set; }
    public int ApiVersion { get; set; }
}
