/*
 * Settings list returned by the get-settings command.
 */
using OceanSync.Core.DTOs.OceanSync;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetSettingsResponseData
{
    public List<OceanNextSetting> OceanNextSettings { get; set; }
}
