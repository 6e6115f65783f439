/*
 * Logout command payload with only the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class LogoutCommandDto : BaseSyncDataTransferObject
    {
        public LogoutCommandDto() : base()
        {
        }
    }
}
