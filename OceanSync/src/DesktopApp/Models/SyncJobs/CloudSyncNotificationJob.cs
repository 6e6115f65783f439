/*
 * Periodic sync job that refreshes the local cloud-sync notification cache. It does nothing when
 * there is no internet connection or no OceanNext login. The awaited connection check runs first
 * and short-circuits the login check.
 */
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.SyncJobs
{
    public class CloudSyncNotificationJob : ISyncJob
    {
        private readonly IRepository _repository;
        private readonly IHttpService _httpService;
        private readonly IAuthService _authService;
        public CloudSyncNotificationJob(
            IRepository repository,
            IHttpService httpService,
            IAuthService authService)
        {
            this._repository = repository;
            this._httpService = httpService;
            this._authService = authService;
        }
        public async Task DoSyncJob(string correlationId)
        {
            if (!await _httpService.CheckInternetConnection() || !_authService.IsLoggedInWithOceanNextUser())
                return;
            await _repository.UpdateLocalCloudSyncNotificationsCache(null);
        }
    }
}
