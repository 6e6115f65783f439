/*
 * Settings read request with only the inherited id and timestamp.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class GetSettingsCommandDto : BaseSyncDataTransferObject
    {
        public GetSettingsCommandDto() : base()
        {
        }
    }
}
