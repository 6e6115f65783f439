using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.Entities;

/// <summary>
/// A sync notification from the cloud (for example a MyBox reset), cached per recipient.
/// </summary>
public class CloudSyncNotification
{
    public Guid Id { get; set; }
    public Guid RecipientId { get; set; }
    public SyncNotificationCode Code { get; set; }
    public SyncNotificationSeverity Severity { get; set; }
    public string Message { get; set; }
    public DateTime CreatedDateTime { get; set; }
}
