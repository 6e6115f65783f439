/*
 * Login command payload with only the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class LoginCommandDto : BaseSyncDataTransferObject
    {
        public LoginCommandDto() : base()
        {
        }
    }
}
