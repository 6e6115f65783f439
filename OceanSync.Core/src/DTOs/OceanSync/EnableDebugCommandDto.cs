/*
 * Command payload carrying a single Debug flag beside the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class EnableDebugCommandDto : BaseSyncDataTransferObject
    {
        public bool Debug { get; set; }

        public EnableDebugCommandDto() : base()
        {
        }
    }
}
