/*
 * Raised when a pull ends. It carries device and subscription status, the entities the pull
 * changed with their deleted-state transitions and conflict flags, and the command id.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Enums;
using System;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.OceanNext.Events
{
    public class MyBoxPullCompleteEventDto : BaseCommandEventDto
    {
        public MyBoxDeviceStatus DeviceStatus { get; set; }
        public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
        public List<UpdatedEntity> UpdatedEntities { get; set; }
        public Guid CommandId { get; set; }
    }
}
