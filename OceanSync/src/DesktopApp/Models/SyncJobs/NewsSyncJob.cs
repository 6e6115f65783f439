/*
 * Periodic sync job that refreshes the local news cache whenever an internet connection is
 * available, forwarding the job's correlation id. Unlike the messages and notification jobs, it
 * needs no login.
 */
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.SyncJobs
{
    public class NewsSyncJob : ISyncJob
    {
        private readonly IRepository _repository;
        private readonly IHttpService _httpService;
        public NewsSyncJob(
            IRepository repository,
            IHttpService httpService)
        {
            this._repository = repository;
            this._httpService = httpService;
        }
        public async Task DoSyncJob(string correlationId)
        {
            if (!await _httpService.CheckInternetConnection())
                return;
            await _repository.UpdateLocalNewsCache(correlationId);
        }
    }
}
