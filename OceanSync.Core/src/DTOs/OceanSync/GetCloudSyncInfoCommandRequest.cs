/*
 * Cloud sync info request with only the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class GetCloudSyncInfoCommandRequest : BaseSyncDataTransferObject
    {
        public GetCloudSyncInfoCommandRequest() : base()
        {
        }
    }
}
