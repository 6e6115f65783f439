/*
 * Delete-message command for one user; MessagesToDelete stays null until assigned.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class DeleteMessageCommandDto : BaseSyncDataTransferObject
    {
        public DeleteMessageCommandDto() : base() { }

        public Guid UserId { get; set; }
        public List<MessageToDelete> MessagesToDelete { get; set; } = null!;
    }
}
