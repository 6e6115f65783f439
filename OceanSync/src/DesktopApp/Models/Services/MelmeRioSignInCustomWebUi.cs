/*
 * Runs interactive sign-in for the Microsoft Identity client in a modal WPF dialog owned by a
 * given window. AcquireAuthorizationCodeAsync moves to the owner's UI thread, builds the sign-in
 * window with both URIs, the cancellation token and a completion source, and returns that source's
 * task, which finishes only once the window sets it.
 */
using Microsoft.Identity.Client.Extensibility;
using OceanSync.DesktopApp.Views;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace OceanSync.DesktopApp.Models.Services
{
    public class MelmeRioSignInCustomWebUi : ICustomWebUi
    {

        public const int DefaultWindowWidth = 600;
        public const int DefaultWindowHeight = 800;

        private readonly Window _owner;
        private readonly string _title;
        private readonly int _windowWidth;
        private readonly int _windowHeight;
        private readonly WindowStartupLocation _windowStartupLocation;

        public MelmeRioSignInCustomWebUi(
            Window owner, 
            string title = "melmeRio login", 
            int windowWidth = DefaultWindowWidth, 
            int windowHeight = DefaultWindowHeight, 
            WindowStartupLocation windowStartupLocation = WindowStartupLocation.CenterScreen)
        {
            // A null owner has to fail here, because both the dispatcher used for sign-in and the
            // dialog's Owner come from it.
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
            _title = title;
            _windowWidth = windowWidth;
            _windowHeight = windowHeight;
            _windowStartupLocation = windowStartupLocation;
        }

        public Task<Uri> AcquireAuthorizationCodeAsync(Uri authorizationUri, Uri redirectUri, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<Uri>();

            // Invoke and ShowDialog both block, so this method returns only after the dialog
            // closes.
            _owner.Dispatcher.Invoke(() =>
            {

                var signInWindow = new MelmeRioSignInWindow(authorizationUri, redirectUri, tcs, cancellationToken)
                {
                    Owner = _owner,
                    Title = _title,
                    Width = _windowWidth,
                    Height = _windowHeight,
                    WindowStartupLocation = _windowStartupLocation
                };

                signInWindow.ShowDialog();

            });

           
            return tcs.Task;
        }
    }

}
