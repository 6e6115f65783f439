/*
 * Per-message result of a read request. It returns the message's full content, category,
 * recipient, deleted flag and last-modified time alongside IsRead and an error status.
 */
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs;

public class MessageRead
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
    public ReadMessageErrorStatus ErrorStatus { get; set; }
}
