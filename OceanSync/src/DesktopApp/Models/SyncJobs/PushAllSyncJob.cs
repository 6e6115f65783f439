/*
 * Scheduled job that hands a MyBox push-all command to the CommandHandler, in the same way as
 * PullAllSyncJob but with no force flag. It is gated by the same AutoPullAllPushAll registry
 * value, which must be 1 or more, and by an activated OceanNext account.
 */
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.Core.Extensions;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.SyncJobs
{
    public class PushAllSyncJob : ISyncJob
    {
        private readonly CapabilitiesHelper _capabilitiesHelper;
        private readonly CommandHandler _commandHandler;

        public PushAllSyncJob(
            CapabilitiesHelper capabilitiesHelper,
            CommandHandler commandHandler)
        {
            this._commandHandler = commandHandler;
            this._capabilitiesHelper = capabilitiesHelper;
        }
        public async Task DoSyncJob(string correlationId)
        {
            if (RegistryHelper.ReadIntFromOceanSyncRegistry("AutoPullAllPushAll") < 1)
                return;

            if (!await _capabilitiesHelper.UserIsLoggedInWithActivatedOceanNextAccount())
                return;

            // A new command id and UTC timestamp are created on every run, so each run becomes a
            // separate command.
            var dto = new MyBoxPushAllCommandDto()
            {
                CommandId = Guid.NewGuid(),
                DateTime = DateTime.UtcNow,
            };
            var request = dto.ToCommandRequest(CommandType.MYBOXPUSHALL);
            await _commandHandler.HandleCommandRequest(request, true);
        }
    }
}
