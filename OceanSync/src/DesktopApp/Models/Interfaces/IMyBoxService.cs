/*
 * Contract for MyBox operations: pushing all entities for a user, pulling, writing to OceanNext,
 * sharing entities with an email address, device activation and its status, restarts and trusting
 * users. Unlike IRepository, the correlation id parameters here have no default, so callers must
 * pass one, even null.
 */
using OceanSync.Core.DTOs.Cloud;
using OceanSync.DesktopApp.Models.MyBox;
using OceanSync.DesktopApp.Models.SyncCommands;

namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface IMyBoxService
    {
        Task<MyBoxPushAllResponseData> PushAll(Guid userId, string? correlationId);
        /// <summary>
        /// PullAll takes no user id, unlike PushAll and WriteAllToOceanNext.
        /// </summary>
        Task PullAll(bool forcePullAll, string? correlationId);
        Task<MyBoxSyncDatabaseUpdatedResponse> WriteAllToOceanNext(Guid userId);
        Task<MyBoxShareEntityResponseData> ShareEntity(List<OceanSync.Core.DTOs.OceanSync.ShareEntity> entities, Guid userId, string email, string? correlationId);
        Task<Core.DTOs.OceanNext.Responses.MyBoxDeviceActivationResponseDto> ActivationDevice(MyBoxDeviceActivationRequest myBoxDeviceActivationRequest, string? correlationId);
        Task<Core.DTOs.OceanNext.Responses.MyBoxDeviceActivationStatusResponseDto> ActivationDeviceStatus(MyBoxDeviceActivationStatusRequest myBoxDeviceActivationStatusRequest, string? correlationId);
        Task<MyBoxRestartResponse> MyBoxRestart(MyBoxRestartRequest request, string? correlationId);
        Task<TrustUserResponse> TrustUser(TrustUserRequest request, string? correlationId);
    }
}
