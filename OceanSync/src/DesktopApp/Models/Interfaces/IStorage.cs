/*
 * Contract for local persistence of news, messages and sync notifications, a last-sync time kept
 * per CommandType, and the waveform and telemetry queues whose methods IRepository mirrors.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;

namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface IStorage
    {
        List<CloudNews> GetNews(DateTime? lastModified);
        void AddNews(List<CloudNews> news);
        /// <summary>
        /// count defaults to 10 and onlyUnread to true, but lastModified and the category list must
        /// always be supplied.
        /// </summary>
        List<CloudMessage> GetMessages(DateTime? lastModified, List<CloudMessageCategory> messageCategories, int count = 10, bool onlyUnread = true);
        List<CloudSyncNotification> GetCloudSyncNotifications(DateTime? createdAfter);
        void AddMessages(List<CloudMessage> messages);
        void AddCloudSyncNotifications(List<CloudSyncNotification> cloudSyncNotifications);
        DateTime GetLastSyncCacheManifest(CommandType commandType);
        void UpdateLastSyncCacheManifest(CommandType commandType, DateTime lastSync);
        void AddWaveforms(List<Waveform> waveforms);
        Task<List<Waveform>> GetQueuedWaveforms();
        Task<List<TelemetricData>> GetTelemetricsData();
        Task DeQueueWaveform(Waveform waveform);
        Task DeQueueTelemetricsData(List<int> idsToRemove);
    }
}
