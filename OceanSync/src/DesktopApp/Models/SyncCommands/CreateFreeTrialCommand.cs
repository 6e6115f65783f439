/*
 * Sync command that asks the repository to create a free trial and returns the repository result
 * serialized as JSON. It reads no request payload, so CommandRequestDto is not used.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.SyncCommands
{
    public class CreateFreeTrialCommand : BaseSyncCommand
    {
        private readonly IRepository _repository;
        private readonly IAuthService _authService;
        private readonly ILogger<CreateFreeTrialCommand> _logger;

        public CreateFreeTrialCommand(
            ILogger<CreateFreeTrialCommand> logger,
            SyncCommandHelper syncCommandHelper,
            IRepository repository,
            IAuthService authService) : base(syncCommandHelper)
        {
            _logger = logger;
            _authService = authService;
            _repository = repository;
        }

        public override async Task<string> Execute()
        {
            _logger.LogInformation("Executing CreateFreeTrial command");
            // The login check comes before any repository call, so without an OceanNext cloud
            // login the command fails with an exception and returns no result.
            if (!_authService.IsLoggedInWithOceanNextUser())
                throw new NotLoggedInToCloudWithOceanNextUserException();

            var result = await _repository.CreateFreeTrial(null);
            // Newtonsoft serializes a null result as the JSON text null.
            return JsonConvert.SerializeObject(result);
        }
    }
}
