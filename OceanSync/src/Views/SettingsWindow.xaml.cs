/*
 * Code-behind for the settings window, bound to SettingsViewModel. A close request or the Close
 * button only hides the window, so one instance can be reopened. SetTab lets callers open it on a
 * named tab, and hyperlinks open through the shell's default handler.
 */
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Extensions.Logging;
using OceanSync.Core.Data;
using OceanSync.ViewModel;


namespace OceanSync.Views;

public partial class SettingsWindow
{
    private readonly SyncDbContext _dbContext;
    private readonly ILogger<SettingsWindow> _logger;
    private readonly SettingsViewModel _settingsViewModel;

    public SettingsWindow()
    {
        
    }

    public SettingsWindow(    
        SyncDbContext dbContext, ILogger<SettingsWindow> logger, SettingsViewModel settingsViewModel) : this()
    {
        _dbContext = dbContext;
        _logger = logger;
        _settingsViewModel = settingsViewModel;
        InitializeComponent();
        DataContext = _settingsViewModel;
    }

    public void SetTab(string tabName)
    {
        // The tabName argument must match the x:Name of a TabItem, because FindName searches this
        // window's name scope.
        var item = (System.Windows.Controls.TabItem?)FindName(tabName);
        item.IsSelected = true;
    }

    private void SettingsWindow_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Cancelling the close request keeps the window object alive while hiding it, so it can be
        // shown again later.
        Visibility = Visibility.Hidden;
        e.Cancel = true;
    }

    private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        // On .NET Core and later, UseShellExecute defaults to false, and it must be true for a URL
        // to open in the default browser.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.ToString())
        {
            UseShellExecute = true
        });
    }

    private void Close_OnClick(object sender, RoutedEventArgs e)
    {
        // This hides the window without raising Closing, which matches what the closing handler
        // does.
        Visibility = Visibility.Hidden;
    }
}
