/*
 * Reports the OceanSync version, whether the cloud and the internet are connected, and the
 * OceanNext database path.
 */
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.DTOs.OceanNext.Responses;

public class GetOceanSyncInfoResponseDto : BaseCommandResponseDto
{
    public string OceanSyncVersion { get; set; }
    public bool ConnectedCloud { get; set; }
    public bool ConnectedInternet { get; set; }
    public string OceanNextDatabasePath { get; set; }
}
