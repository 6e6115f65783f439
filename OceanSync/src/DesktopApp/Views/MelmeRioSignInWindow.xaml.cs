using System.ComponentModel;
using System.Windows;
using Microsoft.Identity.Client;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using OceanSync.Core.Helper;

namespace OceanSync.DesktopApp.Views
{
    /// <summary>
    /// Shows the melmeRio sign-in page for MelmeRioSignInCustomWebUi and completes its task with
    /// the redirect address, fails it when the user closes the window, or cancels it with the token.
    /// </summary>
    public partial class MelmeRioSignInWindow : Window
    {
        private readonly Uri _redirectUri;
        private readonly TaskCompletionSource<Uri> _tcs;
        private readonly CancellationTokenRegistration _cancellationRegistration;

        public MelmeRioSignInWindow(Uri authorizationUri, Uri redirectUri, TaskCompletionSource<Uri> tcs, CancellationToken cancellationToken)
        {
            InitializeComponent();

            _redirectUri = redirectUri;
            _tcs = tcs;

            // The default user-data folder sits next to the exe, which may not be writable.
            WebView.CreationProperties = new CoreWebView2CreationProperties
            {
                UserDataFolder = Path.Join(AppDataFolderHelper.GetOceanSyncFolder(), "WebView2")
            };
            WebView.Source = authorizationUri;

            _cancellationRegistration = cancellationToken.Register(() => Dispatcher.BeginInvoke(() =>
            {
                _tcs.TrySetCanceled(cancellationToken);
                Close();
            }));
        }

        /// <summary>
        /// The redirect address is handed to MSAL whole, errors in its query included.
        /// </summary>
        private void WebView_OnNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            if (!e.Uri.StartsWith(_redirectUri.AbsoluteUri, StringComparison.OrdinalIgnoreCase))
                return;

            e.Cancel = true;
            _tcs.TrySetResult(new Uri(e.Uri));
            Close();
        }

        private void MelmeRioSignInWindow_OnClosing(object sender, CancelEventArgs e)
        {
            _cancellationRegistration.Dispose();
            _tcs.TrySetException(new MsalClientException(MsalError.AuthenticationCanceledError, "The user closed the sign-in window."));
        }

        private void MelmeRioSignInWindow_OnClosed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }
    }
}
