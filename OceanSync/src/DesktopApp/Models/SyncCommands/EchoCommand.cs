/*
 * Minimal sync command whose Execute only logs and returns the constant string echo, without
 * reading the payload or calling any service; it completes synchronously through Task.FromResult.
 */
using Microsoft.Extensions.Logging;
using OceanSync.Models.Helpers;

namespace OceanSync.DesktopApp.Models.SyncCommands
{
    public class EchoCommand : BaseSyncCommand
    {
        private readonly ILogger<EchoCommand> _logger;

        public EchoCommand(
            ILogger<EchoCommand> logger,
            SyncCommandHelper syncCommandHelper) : base(syncCommandHelper)
        {
            _logger = logger;
        }

        public override Task<string> Execute()
        {
            _logger.LogInformation("Executing Echo sync");
            return Task.FromResult("echo");
        }
    }
}
