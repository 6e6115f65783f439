/*
 * Opens the debug window on demand. A new thread marshals onto the WPF dispatcher, resolves
 * DebugWindow from the service provider, and shows it modally only if its view model reports the
 * window is not already active. Execute returns an empty string at once, without waiting for the
 * dialog.
 */
namespace OceanSync.DesktopApp.Models.SyncCommands;

using System.Threading;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OceanSync.Models.Helpers;
using OceanSync.Views;
using OceanSync.ViewModel;

public class OpenDebugCommand : BaseSyncCommand
{
    private readonly ILogger<OpenDebugCommand> _logger;
    private readonly IServiceProvider _serviceProvider;

    public OpenDebugCommand(ILogger<OpenDebugCommand> logger, SyncCommandHelper syncCommandHelper, IServiceProvider serviceProvider) : base(syncCommandHelper)
    {
        _logger = logger;
        _serviceProvider = serviceProvider;
    }

    public override async Task<string> Execute()
    {
        _logger.LogInformation("Executing OpenDebugCommand sync");

        // Dispatcher.Invoke blocks this helper thread until ShowDialog returns, which leaves the
        // command's caller free.
        var t = new Thread(() =>
        {
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                var wndw = _serviceProvider.GetService<DebugWindow>();

                // A null window means none is registered. The cast throws InvalidCastException on
                // the UI thread if DataContext is not a DebugViewModel.
                if (wndw != null)
                    if (((DebugViewModel)wndw.DataContext).IsDebugWindowActive == false)
                        wndw.ShowDialog();
            }));
        });
        t.Start();

        return string.Empty;
    }
}
