/*
 * Drives the notification-area icon and its commands: toggling the main window, opening the debug
 * window, starting a sync, signing in or out and exiting the application. The dependency-injected
 * constructor first runs the parameterless one to set debug visibility from the registry, then
 * hooks auth and notification events, seeds the sign-in state and finally loads the tray icon. The
 * icon shown depends on two pieces of state, the current theme and the alert flag. The theme and
 * alert events update that state and then redraw the icon through UpdateTrayIcon on the UI thread.
 */
using System;
using System.Drawing;
using System.Threading;
using H.NotifyIcon;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models;
using OceanSync.DesktopApp.Models.EventArguments;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.Services;
using OceanSync.DesktopApp.Views;
using OceanSync.Helper;
using OceanSync.Views;
using System.Windows;
using OceanSync.Core.Enums;

namespace OceanSync.ViewModel
{
    public class TaskbarViewModel : DependencyObject
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ThemesService _themesService;
        private readonly INotificationService _notificationService;
        private readonly ILogger<TaskbarViewModel> _logger;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly InternalCommandCreator _internalCommandCreator;
        private readonly SyncOrchestration _syncOrchestration;
        private readonly IAuthService _authService;

        /// <summary>
        /// Each read creates a new command instance, and the argument is ignored.
        /// </summary>
        public RelayCommand ShowDebugWindowCommand => new(o => ShowDebugWindow());
        public RelayCommand ExitApplicationCommand => new(o => ExitApplication());
        public RelayCommand SignInCommand => new(o => SignIn());
        public RelayCommand SignOutCommand => new(o => SignOut());
        public RelayCommand ToggleMainWindowCommand => new(o => ToggleMainWindow());
        public RelayCommand SyncNowCommand => new(o => SyncNow());

        /// <summary>
        /// Defaults to Visible, but both constructors overwrite it from the Debug registry value.
        /// </summary>
        public static readonly DependencyProperty DebugModeProperty =
            DependencyProperty.Register("DebugMode", typeof(Visibility), typeof(TaskbarViewModel),
            new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty ToolTipProperty =
            DependencyProperty.Register("ToolTip", typeof(string), typeof(TaskbarViewModel));

        public static readonly DependencyProperty SignInEnabledProperty =
            DependencyProperty.Register("SignInEnabled", typeof(bool), typeof(TaskbarViewModel),
                new PropertyMetadata(false));

        public static readonly DependencyProperty SignOutEnabledProperty =
            DependencyProperty.Register("SignOutEnabled", typeof(bool), typeof(TaskbarViewModel),
                new PropertyMetadata(false));

        /// <summary>
        /// The tray icon resource and the four preloaded icons are set in SetupTrayIcon and must
        /// exist before UpdateTrayIcon runs.
        /// </summary>
        private TaskbarIcon _traybarIcon;
        private Icon _lightTrayIcon;
        private Icon _darkTrayIcon;
        private Icon _lightTrayIconAlert;
        private Icon _darkTrayIconAlert;
        /// <summary>
        /// The alert flag and the current theme together pick one of the four icons; _tooltip holds
        /// the text UpdateTrayIcon copies into ToolTip.
        /// </summary>
        private bool _alertEnabled = false;
        private Theme _currentTheme;
        private string _tooltip = "";
        private readonly string _defaultToolTip = "";

        public TaskbarViewModel()
        {
            // Any Debug value above zero makes elements bound to DebugMode visible; otherwise they
            // are collapsed.
            SetDebugMode(RegistryHelper.ReadIntFromOceanSyncRegistry("Debug") > 0);
        }

        /// <summary>
        /// Chains to the parameterless constructor, so DebugMode is set before any service is
        /// stored.
        /// </summary>
        public TaskbarViewModel(IServiceProvider serviceProvider,
            ThemesService themesService, INotificationService notificationService, ILogger<TaskbarViewModel> logger,
            CancellationTokenSource cancellationTokenSource, InternalCommandCreator internalCommandCreator,
            SyncOrchestration syncOrchestration, IAuthService authService ) : this()
        {
            _serviceProvider = serviceProvider;
            _themesService = themesService;
            _notificationService = notificationService;
            _logger = logger;
            _cancellationTokenSource = cancellationTokenSource;
            _internalCommandCreator = internalCommandCreator;
            _syncOrchestration = syncOrchestration;
            _authService = authService;

            // Handlers are attached before the status check below calls one of them directly with
            // a null sender to seed the button states.
            _authService.UserSignedIn += UserSignedIn;
            _authService.UserSignedOut += UserSignedOut;

            _notificationService.MessageSent += NotificationServiceOnMessageSent;

            // User sign in/out status
            if (_authService.IsLoggedIn())
                UserSignedIn(null, EventArgs.Empty);
            else
                UserSignedOut(null, EventArgs.Empty);


            // setup the tray icon
            SetupTrayIcon();
        }

        /// <summary>
        /// Only EnableSignIn messages matter here; the sign-in availability is re-evaluated
        /// because "ConnectedToNext" may have changed.
        /// </summary>
        private void NotificationServiceOnMessageSent(object sender, MessageHubEventArgs args)
        {
            if (args.ActionMessage == NotificationActionMessage.EnableSignIn)
            {
                // The argument means "signed out"; EnableSignIn additionally checks
                // ConnectedToNext.
                EnableSignIn(!_authService.IsLoggedIn());
            }
        }

        private void ToggleMainWindow()
        {
            // Open state is sampled before the window is resolved, so the action depends on the
            // window's state at the moment of the click.
            var windowOpen = WindowHelper.IsWindowOpen<MainWindow>("");

            // Setup our main window
            var uiForm = _serviceProvider.GetService<MainWindow>();

            // GetService returns null when MainWindow is not registered, and then the click does
            // nothing.
            if (uiForm == null)
                return;

            // A second click therefore hides a window that the first click showed.
            if (windowOpen)
                uiForm.Hide();
            else
                uiForm.ShowNextToMouse();
        }

        #region Public methods

        public Visibility DebugMode
        {
            get
            {
                return (Visibility)GetValue(DebugModeProperty);
            }
            set
            {
                SetValue(DebugModeProperty, value);
            }
        }

        public string ToolTip
        {
            get
            {
                return (string)GetValue(ToolTipProperty);
            }
            set
            {
                SetValue(ToolTipProperty, value);
            }
        }


        /// <summary>
        /// DebugMode is set without the dispatcher, so this must be called on the UI thread.
        /// </summary>
        public void SetDebugMode(bool enableDebug)
        {
            DebugMode = enableDebug ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        private void SignIn()
        {
            // Wait blocks the calling thread until the task finishes, and a failed task surfaces
            // here as an AggregateException.
            _internalCommandCreator.SignIn().Wait();
        }
        private void SignOut()
        {
            _internalCommandCreator.SignOut().Wait();
        }

        private void UserSignedOut(object sender, EventArgs e)
        {
            EnableSignIn(true);
        }
        private void UserSignedIn(object sender, EventArgs e)
        {
            EnableSignIn(false);
        }

        /// <summary>
        /// Example: signed out with ConnectedToNext 1 enables Sign in and disables Sign out; signed
        /// out with ConnectedToNext 0 disables both.
        /// </summary>
        private void EnableSignIn(bool enableSignIn)
        {
            SignInEnabled = enableSignIn && RegistryHelper.ReadIntFromOceanSyncRegistry("ConnectedToNext") > 0;
            SignOutEnabled = !enableSignIn;
        }

        public bool SignInEnabled
        {
            get
            {
                return (bool)GetValue(SignInEnabledProperty);
            }
            set
            {
                Application.Current.Dispatcher.Invoke(() => { SetValue(SignInEnabledProperty, value); });
            }
        }

        public bool SignOutEnabled
        {
            get
            {
                return (bool)GetValue(SignOutEnabledProperty);
            }
            set
            {
                Application.Current.Dispatcher.Invoke(() => { SetValue(SignOutEnabledProperty, value); });
            }
        }

        private void ShowDebugWindow()
        {
            var debugWindow = _serviceProvider.GetService<DebugWindow>();
            if (debugWindow != null)
            {
                // The DataContext is cast without a check, so it must be a DebugViewModel. Show is
                // skipped while that view model reports the window as active, and a minimized
                // window is restored either way.
                if (!((DebugViewModel)debugWindow.DataContext).IsDebugWindowActive)
                    debugWindow.Show();

                if (debugWindow.WindowState == WindowState.Minimized)
                    debugWindow.WindowState = WindowState.Normal;
            }
        }

        private void SyncNow()
        {
            // Hands off directly; no sign-in state is checked here.
            _syncOrchestration.SyncNow();
        }

        private void ExitApplication()
        {
            Application.Current.Shutdown();
        }

        private void UpdateTrayIcon()
        {
            // The icon is a dependency property of H.NotifyIcon's TaskbarIcon, so it is assigned on
            // the UI thread together with the tooltip.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Only Light and Dark are handled, so any other theme value leaves the current
                // icon in place; the tooltip is updated in every case.
                if (_currentTheme == Theme.Light)
                    _traybarIcon.Icon = _alertEnabled ? _lightTrayIconAlert : _lightTrayIcon;
                if (_currentTheme == Theme.Dark)
                    _traybarIcon.Icon = _alertEnabled ? _darkTrayIconAlert : _darkTrayIcon;

                ToolTip = _tooltip;
            });
        }

        private void ThemesServiceOnThemeChanged(object sender, ThemeEventArgs args)
        {
            _currentTheme = args.Theme;
            UpdateTrayIcon();
        }

        private void NotificationServiceOnAlertChanged(object sender, AlertEventArgs args)
        {
            // Example: alert on with tooltip "Sync failed" shows the alert icon and that text;
            // alert on with an empty tooltip keeps the previous text; alert off with no tooltip
            // falls back to the default.
            _alertEnabled = args.IsAlert;

            // no tooltip means fallback to defaultTooltip
            if (!_alertEnabled)
                _tooltip = _defaultToolTip;

            if (!string.IsNullOrEmpty(args.Tooltip))
                _tooltip = args.Tooltip;

            UpdateTrayIcon();
        }

        /// <summary>
        /// Setup the tray icon with all the dynamic configuration data
        /// </summary>
        private void SetupTrayIcon()
        {
            // Load icons into memory
            _lightTrayIcon = StreamHelper.ReadResourceAsIcon("OceanIcon_Light.ico");
            // All four icons are loaded up front, so a later theme or alert change only swaps
            // references.
            _darkTrayIcon = StreamHelper.ReadResourceAsIcon("OceanIcon_Dark.ico");
            _lightTrayIconAlert = StreamHelper.ReadResourceAsIcon("OceanIcon_Light_Alert.ico");
            _darkTrayIconAlert = StreamHelper.ReadResourceAsIcon("OceanIcon_Dark_Alert.ico");


            // The tray icon
            _traybarIcon = (TaskbarIcon)Application.Current.FindResource("TrayIcon");

            // setup theme and theme-change-events
            if (_themesService != null)
            {
                // The icon is drawn once before subscribing, so the starting theme is shown even
                // if no change event ever fires. FindResource above throws if TrayIcon is missing
                // from the application resources.
                _currentTheme = _themesService.GetCurrentTheme();
                UpdateTrayIcon();
                _themesService.ThemeChanged += ThemesServiceOnThemeChanged;
            }

            // setup alert change events
            if (_notificationService != null)
            {
                // Subscribed only after _traybarIcon is assigned, so an alert event cannot reach
                // UpdateTrayIcon before the icon exists; without a theme service, _currentTheme
                // keeps its enum default.
                _notificationService.AlertChanged += NotificationServiceOnAlertChanged;
            }
        }

    }
}
