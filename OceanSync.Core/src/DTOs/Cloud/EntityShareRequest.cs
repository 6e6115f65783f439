/*
 * Lists entities to share, with the fingerprint of the sharing device.
 */
using OceanSync.Core.DTOs.OceanSync;
using System;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.Cloud
{
    public class EntityShareRequest
    {
        public List<ShareEntity> Entities { get; set; }
        public Guid DeviceFingerprint { get; set; }
    }
}
