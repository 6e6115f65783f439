/*
 * Contract for the cloud-facing data layer: it uploads exposure logs, waveforms, telemetry,
 * device, meter, support-file and settings data, fetches user, sync and settings info, serves
 * messages, news and sync notifications, and runs MyBox entity pull, push and share calls. The
 * asynchronous methods take an optional correlation id. The message, news and notification getters
 * are synchronous and take none, while the matching Update...Cache methods are asynchronous.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Data.MyBox;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Models.MyBox;

namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface IRepository
    {
        Task<List<SectionExposureResponse>> SendExposureLogs(ExposureLogBatchRequest batch, string? correlationId = null);
        /// <summary>
        /// All four filters are required here: unread flag, count, optional lastModified cutoff and
        /// categories. IStorage.GetMessages orders them differently and defaults count to 10 and
        /// unread to true.
        /// </summary>
        List<CloudMessage> GetMessages(bool unread, int count, DateTime? lastModified, List<CloudMessageCategory> messageCategories);
        List<CloudNews> GetNews(DateTime? lastModified);
        List<CloudSyncNotification> GetCloudSyncNotifications(DateTime? createdAfter);
        Task UpdateLocalMessagesCache(string? correlationId = null);
        Task UpdateLocalCloudSyncNotificationsCache(string? correlationId = null);
        Task UpdateLocalNewsCache(string? correlationId = null);
        Task<WaveformResponse> UploadWaveform(Waveform waveform, string? correlationId = null);
        Task<TelemetricsDataResponse> UploadTelemetricsData(List<TelemetricDataRequest> telemetricsData, string? correlationId = null);
        Task<int> SendGuiDevice(GuiDeviceRequest guiDevice, string? correlationId = null);
        Task<MeterModelResponseDTO> SendMeterInfo(MeterModel meter, string? correlationId = null);
        Task<int> SendSupportFile(SupportFileRequest supportFilesRequest, string? correlationId = null);
        Task<UserModelResponse> GetUserInfo(string? correlationId = null);
        Task<GetCloudSyncInfoResponse> GetCloudSyncInfo(string? correlationId = null);
        /// <summary>
        /// Queueing waveforms is synchronous, while reading the queue and dequeuing are
        /// asynchronous; waveforms are dequeued one at a time, telemetry by a list of ids.
        /// </summary>
        void AddWaveformsToUploadQueue(List<Waveform> waveforms);
        Task<List<Waveform>> GetQueuedWaveforms();
        Task<List<TelemetricData>> GetTelemetricsData();
        Task DeQueueWaveform(Waveform waveform);
        Task DeQueueTelemetricsData(List<int> idsToRemove);
        Task<SetSettingsResponseDto> SendSettings(SetSettingsRequest settingsRequest, string? correlationId = null);
        Task<GetSettingsResponseDto> GetSettings(string? correlationId = null);

        /// <summary>
        /// Generic pull for one entity type T constrained to IEntity; callers pass the last synced
        /// and last shared indexes, the device fingerprint and API version, and may force a pull or
        /// ask only for modified rows.
        /// </summary>
        Task<MyBoxSyncResponse<T>> SyncMyBoxPullEntitiesAsync<T>(int lastSyncedIndex, int lastSharedIndex, EntityType entityType, Guid deviceFingerprint, int apiVersion, bool forcePull = false, string? correlationId = null, bool onlyModified = false) where T : IEntity;
        Task<List<EntityPushResponse>> SyncMyBoxPushEntityAsync(List<EntityPushRequest> entityPushRequests, string? correlationId = null);
        Task<EntityShareResponse> SyncMyBoxShareEntityAsync(EntityShareRequest entityShareRequest, string? correlationId = null);
        /// <summary>
        /// Trusted users and shared rows are both requested from a last synced index.
        /// </summary>
        Task<TrustedUsersResponse> SyncTrustedUsersAsync(int lastSyncedIndex, string? correlationId = null);
        Task<List<SharedRow>> GetSharedRowsAsync(int lastSyncedIndex, int apiVersion, string? correlationId = null);

        Task<MyBoxDeviceActivationResponseDto> MyBoxDeviceActivation(MyBoxDeviceActivationRequest myBoxDeviceActivationRequest, string? correlationId = null);
        Task<MyBoxDeviceActivationStatusResponseDto> MyBoxDeviceActivationStatus(MyBoxDeviceActivationStatusRequest myBoxDeviceActivationStatusRequest, string? correlationId = null);
        Task<MyBoxRestartResponse> MyBoxRestart(MyBoxRestartRequest request, string? correlationId = null);
        Task<TrustUserResponse> TrustUser(TrustUserRequest request, string? correlationId = null);
        Task<ReadMessageResponseDto> SetReadMessage(ReadMessageRequest request, string? correlationId = null);
        Task<DeleteMessageResponseDto> SetDeleteMessage(DeleteMessageRequest request, string? correlationId = null);
        Task<SubscriptionDetailsResponseDto> CreateFreeTrial(string? correlationId = null);
    }
}
