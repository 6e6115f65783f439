/*
 * Command reply carrying cloud sync notifications as CloudSyncNotification entities.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Interfaces;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class GetCloudSyncNotificationsResponseDto : BaseCommandResponseDto
    {
        public List<CloudSyncNotification> CloudSyncNotifications { get; set; }
    }
}
