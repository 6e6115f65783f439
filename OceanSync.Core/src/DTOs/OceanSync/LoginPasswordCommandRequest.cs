/*
 * Login command payload with nullable username and password strings.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class LoginPasswordCommandRequest : BaseSyncDataTransferObject
    {
        public string? Username { get; set; }
        public string? Password { get; set; }

        public LoginPasswordCommandRequest() : base()
        {
        }
    }
}
