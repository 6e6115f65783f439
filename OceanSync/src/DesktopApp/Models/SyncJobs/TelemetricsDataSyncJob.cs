/*
 * Uploads queued telemetry records to the cloud in batches, at most once per 24 hours. It reads
 * all queued records, slices them by the Telemetry:UploadTelemetricsDataCount setting, uploads and
 * dequeues each batch, and then stores the new sync time. Any exception ends the run with a
 * warning and leaves the sync time unchanged, so the remaining records are retried later.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Extensions;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.SyncJobs
{
    public class TelemetricsDataSyncJob : ISyncJob
    {
        private readonly IRepository _repository;
        private readonly ILogger<TelemetricsDataSyncJob> _logger;
        private readonly IHttpService _httpService;
        private IStorage _localStorage;
        private readonly IConfiguration _configuration;
        public TelemetricsDataSyncJob(
            IRepository repository,
            ILogger<TelemetricsDataSyncJob> logger,
            IHttpService httpService,
            IStorage localStorage,
            IConfiguration configuration)
        {
            this._repository = repository;
            this._logger = logger;
            this._httpService = httpService;
            this._localStorage = localStorage;
            this._configuration = configuration;
        }
        public async Task DoSyncJob(string correlationId)
        {
            var lastSynced = _localStorage.GetLastSyncCacheManifest(CommandType.PUSHTELEMETRICSDATA);
            var lastSyncedHours = (DateTime.UtcNow - lastSynced).TotalHours;
            List<TelemetricData> telemetricsDataUploadList = new();
            // The cloud connection is awaited before the age test, so it is checked even when the
            // last sync is recent. For example, 30 hours since the last sync passes the gate, and
            // 10 hours returns early.
            if (!await _httpService.CheckOceanCloudConnection() || lastSyncedHours < 24)
            {
                return;
            }
            try
            {
                var telemetricsData = await _repository.GetTelemetricsData();
                if (telemetricsData == null || telemetricsData.Count == 0)
                    return;
                int uploadCount = _configuration.GetSection("Telemetry").GetValue<int>("UploadTelemetricsDataCount");
                // A zero, negative or missing setting means a single batch holding every record; a
                // missing key makes GetValue return 0.
                if (uploadCount < 1)
                    uploadCount = telemetricsData.Count;
                while (telemetricsData.Count > 0)
                {
                    telemetricsDataUploadList = new(); 
                    // For example, 250 records with an uploadCount of 100 give batches of 100, 100
                    // and 50. The last batch takes the else branch and reuses the remaining list
                    // itself.
                    if (telemetricsData.Count >= uploadCount)
                    {
                        telemetricsDataUploadList.AddRange(telemetricsData.Take(uploadCount));
                        telemetricsData.RemoveRange(0, uploadCount);
                    }
                        
                    else
                    {
                        telemetricsDataUploadList = telemetricsData;
                        telemetricsData = new();
                    }
                        

                    var telemetricsDataUploadRequest = telemetricsDataUploadList.Select(x => x.ToRequest()).ToList();

                    var result = await _repository.UploadTelemetricsData(telemetricsDataUploadRequest, correlationId);
                    var ids = telemetricsDataUploadList.Select(x => x.Id).ToList();
                    await _repository.DeQueueTelemetricsData(ids);
                    // Each batch is dequeued before its result is checked, so a failed batch
                    // leaves the queue and is only logged by its ids.
                    if (!result.Success)
                        _logger.LogError("cannot insert TelemetricsData with Ids: " + string.Join(", ", ids.ToArray()));
                }
                // Reached only when every batch has been processed without an exception.
                _localStorage.UpdateLastSyncCacheManifest(CommandType.PUSHTELEMETRICSDATA, DateTime.UtcNow);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Could not upload TelemetricsData");
            }

        }
    }
}
