/*
 * Push-all command payload with only the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class MyBoxPushAllCommandDto : BaseSyncDataTransferObject
    {
        public MyBoxPushAllCommandDto() : base()
        {
        }
    }
}
