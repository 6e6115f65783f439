/*
 * Sync command that switches debug mode. It stores the Debug flag from the JSON payload in the
 * registry as an integer, applies the same flag to the taskbar view model, and returns an empty
 * string.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.DesktopApp.Helper;
using OceanSync.Models.Helpers;
using OceanSync.ViewModel;
using System;
using System.Threading.Tasks;

namespace OceanSync.DesktopApp.Models.SyncCommands
{
    public class EnableDebugCommand : BaseSyncCommand
    {
        private readonly ILogger<EnableDebugCommand> _logger;
        private readonly TaskbarViewModel _taskbarViewModel;

        public EnableDebugCommand(
            ILogger<EnableDebugCommand> logger,
            SyncCommandHelper syncCommandHelper,
            TaskbarViewModel taskbarViewModel) : base(syncCommandHelper)
        {
            _logger = logger;
            _taskbarViewModel = taskbarViewModel;
        }

        public override async Task<string> Execute()
        {
            _logger.LogInformation("Executing EnableDebugCommand sync");

            var enableDebugDto = JsonConvert.DeserializeObject<EnableDebugCommandDto>(CommandRequestDto);
            RegistryHelper.WriteIntToOceanSyncRegistry("Debug", Convert.ToInt32(enableDebugDto.Debug));
            // Dispatcher.Invoke runs SetDebugMode on the view model's dispatcher thread and blocks
            // this thread until it has finished, which is required because WPF objects may only be
            // touched on their owning thread.
            _taskbarViewModel.Dispatcher.Invoke(() =>
            {
                _taskbarViewModel.SetDebugMode(enableDebugDto.Debug);
            });

            return String.Empty;
        }
    }
}
