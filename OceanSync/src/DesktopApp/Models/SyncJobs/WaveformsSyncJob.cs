/*
 * Uploads every queued waveform one at a time when an internet connection exists. Each waveform is
 * removed from the queue once the cloud accepts it or reports that it already exists. A failure on
 * one waveform is logged and the loop moves on, so failed waveforms stay queued for a later run.
 */
using Microsoft.Extensions.Logging;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.SyncJobs
{
    public class WaveformsSyncJob : ISyncJob
    {
        private readonly IRepository _repository;
        private readonly ILogger<WaveformsSyncJob> _logger;
        private readonly IHttpService _httpService;
        public WaveformsSyncJob(
            IRepository repository, 
            ILogger<WaveformsSyncJob> logger,
            IHttpService httpService)
        {
            this._repository = repository;
            this._logger = logger;
            this._httpService = httpService;
        }
        public async Task DoSyncJob(string correlationId)
        {
            if (!await _httpService.CheckInternetConnection())
                return;
            // Get queued waveforms
            var waveforms = await _repository.GetQueuedWaveforms();
            
            // Loop through all queued waveform
            foreach (var waveform in waveforms)
            {
                try
                {
                    // Upload waveform
                    var result = await _repository.UploadWaveform(waveform, correlationId);

                    // Dequeue waveform if uploaded or waveform already created.
                    if (result.Success || result.WaveformAlreadyExists)
                    {
                        await _repository.DeQueueWaveform(waveform);
                    }                  
                }
                catch (HttpRequestException ex)
                {
                    _logger.LogInformation(
                        ex,
                        "Could not upload waveform ({UserId}/{SectionId}/{ExposureId}), http status code: {HttpStatusCode}",
                        waveform.UserId, waveform.SectionId, waveform.ExposureId, ex.StatusCode);
                }
                catch (Exception ex)
                {
                    // Any other exception is logged as a warning with the waveform's identifying
                    // ids, and the loop continues.
                    _logger.LogWarning(ex, "Could not upload waveform ({UserId}/{SectionId}/{ExposureId})",
                         waveform.UserId, waveform.SectionId, waveform.ExposureId);
                }
            }
        }
    }
}
