/*
 * Cached cloud sync notifications, serialized as the command's reply.
 */
using OceanSync.Core.Data.Entities;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetCloudSyncNotificationsResponseData
{
    public List<CloudSyncNotification> CloudSyncNotifications { get; set; }
}
