/*
 * Periodic sync job that refreshes the local messages cache and skips the run when there is no
 * internet connection or no OceanNext login. The correlation id it receives is not forwarded: the
 * refresh is called with null, unlike DeleteMessageCommand, which passes its command id.
 */
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.SyncJobs
{
    public class MessagesSyncJob : ISyncJob
    {
        private readonly IRepository _repository;
        private readonly IHttpService _httpService;
        private readonly IAuthService _authService;
        public MessagesSyncJob(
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
            await _repository.UpdateLocalMessagesCache(null);
        }
    }
}
