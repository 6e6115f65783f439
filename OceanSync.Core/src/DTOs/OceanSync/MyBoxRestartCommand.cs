/*
 * Restart command payload with only the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class MyBoxRestartCommandDto : BaseSyncDataTransferObject
    {
        public MyBoxRestartCommandDto() : base()
        {
        }
    }
}
