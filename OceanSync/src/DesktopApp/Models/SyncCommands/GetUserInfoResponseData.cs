/*
 * User profile names, email and service info for a reply payload.
 */
using OceanSync.Core.DTOs.OceanNext;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetUserInfoResponseData
{
    public string Email { get; set; }
    public string DisplayName { get; set; }
    public string Firstname { get; set; }
    public string Lastname { get; set; }
    public ServiceInfo ServiceInfo { get; set; }
}
