/*
 * Code-behind for the debug window, bound to DebugViewModel. It scrolls the log box to the end
 * when AutoScroll is checked. Activation starts the view model's log polling once per showing, and
 * a close request stops polling and only hides the window, so the same instance can be shown
 * again.
 */
using System.Windows.Controls;
using Microsoft.Extensions.Logging;
using OceanSync.Core.Data;
using OceanSync.ViewModel;

namespace OceanSync.Views;

public partial class DebugWindow
{
    private readonly SyncDbContext _dbContext;
    private readonly ILogger<DebugWindow> _logger;
    private readonly DebugViewModel _debugViewModel;

    public DebugWindow()
    {
        
    }

    /// <summary>
    /// InitializeComponent must run before LogVerbosity is touched, since named controls are null
    /// until the XAML tree is built.
    /// </summary>
    public DebugWindow(SyncDbContext dbContext, ILogger<DebugWindow> logger, DebugViewModel debugViewModel) : this()
    {
        _dbContext = dbContext;
        _logger = logger;
        _debugViewModel = debugViewModel;
        InitializeComponent();
        _logger.LogDebug("PreferencesWindows Initialized");
        DataContext = _debugViewModel;
        LogVerbosity.SelectedIndex = 0;
    }

    private void LogView_TextChanged(object sender, TextChangedEventArgs e)
    {
        // IsChecked is a bool?, so an indeterminate box counts as unchecked.
        if (AutoScroll.IsChecked.HasValue)
        {
            if (AutoScroll.IsChecked.Value)
            {
                LogView.ScrollToEnd();
            }
        }
    }

    protected override void OnActivated(EventArgs e)
    {
        base.OnActivated(e);
        // OnActivated fires every time the window regains focus, and this flag check keeps repeat
        // activations from starting extra polling loops.
        if (!_debugViewModel.IsDebugWindowActive)
        {
            _debugViewModel.IsDebugWindowActive = true;
            _debugViewModel.StartFetchingLogs();
        }
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
        base.OnClosing(e);
        _debugViewModel.IsDebugWindowActive = false;
        // Cancelling the close keeps this window instance alive, and the flag cleared above lets
        // the polling loop exit on its next check.
        e.Cancel = true;
        Hide();
    }
}
