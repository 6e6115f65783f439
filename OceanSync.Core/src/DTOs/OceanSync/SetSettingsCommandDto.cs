/*
 * Settings update payload; its OceanNextSetting list is nullable and may be absent.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class SetSettingsCommandDto : BaseSyncDataTransferObject
    {
        public List<OceanNextSetting>? OceanNextSettings { get; set; }

        public SetSettingsCommandDto() : base()
        {
        }
    }
}
