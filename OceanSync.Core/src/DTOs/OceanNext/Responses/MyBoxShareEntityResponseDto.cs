/*
 * Share reply: device and subscription status, plus one MyBoxShareStatus for each share attempt.
 */
using System;
using System.Collections.Generic;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class MyBoxShareEntityResponseDto : BaseCommandResponseDto
    {
        public MyBoxDeviceStatus DeviceStatus { get; set; }
        public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
        public List<MyBoxShareStatus> SharedWithUsersStatus { get; set; }
    }

    /// <summary>
    /// Outcome of sharing one entity with one user: recipient email with an optional id, entity id
    /// and type, a status code, and the share time. Both id fields are nullable.
    /// </summary>
    public class MyBoxShareStatus
    {
        public string SharedWithUserEmail { get; set; }
        public Guid? SharedWithUserId { get; set; }
        public Guid? EntityId { get; set; }
        public EntityType EntityType { get; set; }
        public MyBoxShareStatusCode MyBoxShareStatusCode { get; set; }
        public DateTime SharedAt { get; set; }
    }
}
