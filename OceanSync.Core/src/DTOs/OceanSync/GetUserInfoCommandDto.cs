/*
 * User info request with only the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class GetUserInfoCommandDto : BaseSyncDataTransferObject
    {
        public GetUserInfoCommandDto() : base()
        {
        }
    }
}
