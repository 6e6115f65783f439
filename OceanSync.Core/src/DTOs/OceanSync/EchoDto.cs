/*
 * Echo command payload with no fields beyond the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class EchoDto : BaseSyncDataTransferObject
    {
        public EchoDto() : base()
        {
        }
    }
}
