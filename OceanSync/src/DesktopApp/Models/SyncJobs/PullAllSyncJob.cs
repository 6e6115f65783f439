/*
 * Scheduled job that enqueues a MyBox pull-all command through the CommandHandler rather than
 * pulling data itself. It runs only when the AutoPullAllPushAll registry value is 1 or more and
 * the user has an activated OceanNext account.
 */
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.Core.Extensions;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.SyncJobs
{
    public class PullAllSyncJob : ISyncJob
    {
        private readonly CommandHandler _commandHandler;
        private readonly CapabilitiesHelper _capabilitiesHelper;

        public PullAllSyncJob(
            CommandHandler commandHandler,
            CapabilitiesHelper capabilitiesHelper)
        {
            this._commandHandler = commandHandler;
            this._capabilitiesHelper = capabilitiesHelper;
        }
        public async Task DoSyncJob(string correlationId)
        {
            // The registry value is read before the awaited account check, so a disabled setting
            // skips that check entirely.
            if (RegistryHelper.ReadIntFromOceanSyncRegistry("AutoPullAllPushAll") < 1)
                return;

            if (!await _capabilitiesHelper.UserIsLoggedInWithActivatedOceanNextAccount())
                return;

            // Each run builds a fresh command id and UTC timestamp, and ForcePullAll false
            // requests a non-forced pull.
            var dto = new MyBoxPullAllCommandDto()
            {
                CommandId = Guid.NewGuid(),
                DateTime = DateTime.UtcNow,
                ForcePullAll = false
            };
            var request = dto.ToCommandRequest(CommandType.MYBOXPULLALL);
            await _commandHandler.HandleCommandRequest(request, true);
        }
    }
}
