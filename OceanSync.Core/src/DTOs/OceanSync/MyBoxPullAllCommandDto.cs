/*
 * Pull-all command payload whose ForcePullAll flag is false when unset.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class MyBoxPullAllCommandDto : BaseSyncDataTransferObject
    {
        public bool ForcePullAll { get; set; }

        public MyBoxPullAllCommandDto() : base()
        {
        }
    }
}
