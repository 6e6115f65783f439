/*
 * Read-message command for one user; MessagePlatform stays Next when the sender omits it, and
 * MessagesToRead is null until assigned.
 */
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class ReadMessageCommandDto : BaseSyncDataTransferObject
    {
        public Guid UserId { get; set; }
        public MessagePlatform MessagePlatform { get; set; } = MessagePlatform.Next; // Default messages platform
        public List<MessageToRead> MessagesToRead { get; set; } = null!;

        public ReadMessageCommandDto() : base()
        {
        }
    }
}
