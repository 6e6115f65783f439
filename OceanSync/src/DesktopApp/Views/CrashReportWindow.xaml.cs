/*
 * Shows an exception message in a window, lets the user copy it to the clipboard, and can restart
 * the application through RestartAppService before closing.
 */
using OceanSync.DesktopApp.Models.Services;
using System.Windows;
using Clipboard = System.Windows.Clipboard;

namespace OceanSync.DesktopApp.Views;

/// <summary>
/// Interaction logic for CrashReportWindow.xaml
/// </summary>
public partial class CrashReportWindow : Window
{
    private string _exceptionMessage;
    private readonly RestartAppService _restartAppService;
    public CrashReportWindow(string ExceptionMessage, RestartAppService restartAppService)
    {
        InitializeComponent();

        _exceptionMessage = ExceptionMessage;
        _restartAppService = restartAppService;

        ErrorMessageBox.Text = ExceptionMessage;
    }

    private void Restart_Btn_Click(object sender, RoutedEventArgs e)
    {
        // The restart is requested first; this window closes only after RestartApp returns.
        _restartAppService.RestartApp();
        this.Close();
    }

    private void CopyToClipboard_Btn_Click(object sender, RoutedEventArgs e)
    {
        // Passing true leaves the text on the system clipboard after the application exits.
        Clipboard.SetDataObject(_exceptionMessage, true);
    }

    private void ErrorMessageBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {

    }
}
