/*
 * Debug-open command payload with only the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class OpenDebugCommandDto : BaseSyncDataTransferObject
    {
        public OpenDebugCommandDto() : base()
        {
        }
    }
}
