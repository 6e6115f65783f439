/*
 * User id request with only the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class GetUserIdCommandDto : BaseSyncDataTransferObject
    {
        public GetUserIdCommandDto() : base()
        {
        }
    }
}
