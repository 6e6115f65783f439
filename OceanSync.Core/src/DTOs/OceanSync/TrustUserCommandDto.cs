/*
 * Trust command payload listing users by email with a Trusted flag; the constructor starts the
 * list empty instead of null.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class TrustUserCommandDto : BaseSyncDataTransferObject
    {
        public List<TrustUserDetails> TrustUsers { get; set; }

        public TrustUserCommandDto() : base()
        {
            TrustUsers = new List<TrustUserDetails>();
        }
    }

    public class TrustUserDetails
    {
        public string UserEmail { get; set; } = null!;
        public bool Trusted { get; set; }
    }
}
