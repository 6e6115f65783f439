/*
 * Pull-all reply: device and subscription status, plus a list describing each entity the pull
 * changed.
 */
using System;
using System.Collections.Generic;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class MyBoxPullAllResponseDto : BaseCommandResponseDto
    {
        /// <summary>
        /// Starting UpdatedEntities empty means a reply built with no changes serialises an empty
        /// list rather than null.
        /// </summary>
        public MyBoxPullAllResponseDto()
        {
            this.UpdatedEntities = new List<UpdatedEntity>();
        }

        public MyBoxDeviceStatus DeviceStatus { get; set; }
        public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
        public List<UpdatedEntity> UpdatedEntities { get; set; }
    }

    public class UpdatedEntity
    {
        /// <summary>
        /// Deleted state before and after the update, each null when no value was supplied.
        /// </summary>
        public int? DeletedStateBefore { get; set; }
        public int? DeletedStateAfter { get; set; }
        public EntityType EntityType { get; set; }
        public Guid EntityId { get; set; }
        public bool IsConflict { get; set; }
    }
}
