using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.Entities;

/// <summary>
/// A cloud message as the cloud sends it and as the local cache keeps it.
/// </summary>
public class CloudMessage
{
    public Guid Id { get; set; }
    public string SenderName { get; set; }
    public string Subject { get; set; }
    public string Summary { get; set; }
    public bool IsRead { get; set; }
    public string Body { get; set; }
    public DateTime CreatedDate { get; set; }
    public CloudMessageCategory Category { get; set; }
    public bool IsDeleted { get; set; }
    public DateTime LastModified { get; set; }
    public Guid RecipientId { get; set; }
}
