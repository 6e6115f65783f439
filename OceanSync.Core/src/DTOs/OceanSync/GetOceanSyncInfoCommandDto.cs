/*
 * Info request payload with only the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class GetOceanSyncInfoCommandDto : BaseSyncDataTransferObject
    {
        public GetOceanSyncInfoCommandDto() : base()
        {
        }
    }
}
