/*
 * Keeps this program's local copy of cloud data in one EF Core context handed to the constructor.
 * The read methods filter on a timestamp, so a caller gets only rows newer than the point it
 * names, or every row when it passes null. News, messages and sync notifications are written
 * through AddOrUpdate, which inserts new keys, overwrites known ones and saves once per call. The
 * manifest holds one last-sync time per command type. Waveforms and telemetry rows are queues:
 * they are added, read whole, then deleted by id.
 */
using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.Models.Services
{
    /// <summary>
    /// IStorage on this program's own database: the cloud caches, their sync manifest, the
    /// waveform upload queue and the telemetry rows.
    /// </summary>
    public class LocalStorage : IStorage
    {
        /// <summary>
        /// Every write method calls SaveChanges itself, so each call's changes are committed before
        /// it returns.
        /// </summary>
        private readonly SyncDbContext _dbContext;

        public LocalStorage(SyncDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public List<CloudNews> GetNews(DateTime? lastModified)
        {
            // The comparison is strict: a row whose LastModified equals the given time is not
            // returned again.
            return _dbContext.CacheNews
                .Where(x => lastModified == null || x.LastModified > lastModified)
                .ToList();
        }

        public void AddNews(List<CloudNews> news)
        {
            AddOrUpdate(news, x => x.Id);
        }

        /// <summary>
        /// Deleted messages are left out; the newest come first.
        /// </summary>
        public List<CloudMessage> GetMessages(DateTime? lastModified, List<CloudMessageCategory> messageCategories, int count = 10, bool onlyUnread = true)
        {
            // The filters run before OrderByDescending and Take, so count limits the newest
            // matching rows. An empty category list matches no row.
            return _dbContext.CacheMessages
                .Where(x => !x.IsDeleted)
                .Where(x => !onlyUnread || !x.IsRead)
                .Where(x => lastModified == null || x.LastModified > lastModified)
                .Where(x => messageCategories.Contains(x.Category))
                .OrderByDescending(x => x.CreatedDate)
                .Take(count)
                .ToList();
        }

        public List<CloudSyncNotification> GetCloudSyncNotifications(DateTime? createdAfter)
        {
            // Strictly later only; null returns the whole table.
            return _dbContext.CacheCloudSyncNotifications
                .Where(x => createdAfter == null || x.CreatedDateTime > createdAfter)
                .ToList();
        }

        public void AddMessages(List<CloudMessage> messages)
        {
            AddOrUpdate(messages, x => x.Id);
        }

        public void AddCloudSyncNotifications(List<CloudSyncNotification> cloudSyncNotifications)
        {
            AddOrUpdate(cloudSyncNotifications, x => x.Id);
        }

        /// <summary>
        /// DateTime.MinValue when nothing is stored for the command type.
        /// </summary>
        public DateTime GetLastSyncCacheManifest(CommandType commandType)
        {
            // AsNoTracking keeps this read-only query out of the change tracker.
            return _dbContext.CacheManifest.AsNoTracking()
                .Where(x => x.CommandType == commandType)
                .Select(x => x.LastSync)
                .FirstOrDefault();
        }

        public void UpdateLastSyncCacheManifest(CommandType commandType, DateTime lastSync)
        {
            // Find uses the primary key, checking tracked entities before querying, so a command
            // type has at most one manifest row, inserted on first use and updated after that.
            var manifest = _dbContext.CacheManifest.Find(commandType);
            if (manifest == null)
            {
                _dbContext.CacheManifest.Add(new CacheManifest { CommandType = commandType, LastSync = lastSync });
            }
            else
            {
                manifest.LastSync = lastSync;
            }

            _dbContext.SaveChanges();
        }

        public void AddWaveforms(List<Waveform> waveforms)
        {
            _dbContext.WaveformQueue.AddRange(waveforms);
            _dbContext.SaveChanges();
        }

        public async Task<List<Waveform>> GetQueuedWaveforms()
        {
            // The whole queue comes back with no ordering applied.
            return await _dbContext.WaveformQueue.ToListAsync();
        }

        /// <summary>
        /// All stored rows, oldest first; the caller uploads them in batches.
        /// </summary>
        public async Task<List<TelemetricData>> GetTelemetricsData()
        {
            return await _dbContext.TelemetricsData.OrderBy(x => x.Id).ToListAsync();
        }

        public async Task DeQueueWaveform(Waveform waveform)
        {
            // Deletes by Id rather than by the passed instance, so the caller's object need not be
            // tracked by this context. If no row matches, nothing is removed.
            _dbContext.WaveformQueue.RemoveRange(_dbContext.WaveformQueue.Where(x => x.Id == waveform.Id));
            await _dbContext.SaveChangesAsync();
        }

        public async Task DeQueueTelemetricsData(List<int> idsToRemove)
        {
            // Contains becomes an IN filter on Id. An empty list removes nothing.
            _dbContext.TelemetricsData.RemoveRange(_dbContext.TelemetricsData.Where(x => idsToRemove.Contains(x.Id)));
            await _dbContext.SaveChangesAsync();
        }

        /// <summary>
        /// The cloud resends changed rows, so a row with a known Id overwrites the stored one.
        /// </summary>
        private void AddOrUpdate<T>(List<T> items, Func<T, object> getId) where T : class
        {
            foreach (var item in items)
            {
                // Find also sees entities added earlier in this loop. If one list holds two items
                // with Id 5, the first is added and the second's values are copied onto it, so the
                // last one wins.
                var existing = _dbContext.Set<T>().Find(getId(item));
                if (existing == null)
                {
                    _dbContext.Set<T>().Add(item);
                }
                else
                {
                    // Copies the item's property values onto the tracked row, so only changed
                    // columns are marked modified. The passed item itself stays untracked.
                    _dbContext.Entry(existing).CurrentValues.SetValues(item);
                }
            }

            // One save for the whole list, so the batch is committed together.
            _dbContext.SaveChanges();
        }
    }
}
