/*
 * Backs the settings page by exposing sign-in state, user name, version, last sync time,
 * diagnostic output and four boolean options as WPF dependency properties, and keeps the options
 * in the OceanSync registry area. The dependency-injected constructor subscribes to auth and
 * notification events and seeds each value from the auth service and the registry, so an instance
 * needs that constructor for its commands and handlers to work. Setters marshal onto the UI
 * dispatcher, which lets event handlers and the async connection test update bindings from any
 * thread. An option changed in the window flows from the binding through a property-changed
 * callback into the CLR setter, which writes the registry and then either broadcasts a
 * notification message or updates the Windows Run key.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models;
using OceanSync.DesktopApp.Models.EventArguments;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Helper;
using System.Windows;
using System.Windows.Controls;

namespace OceanSync.ViewModel;

/// <summary>
/// Derives from DependencyObject so its properties can be registered dependency properties; that
/// type's thread affinity is why the setters go through Application.Current.Dispatcher.
/// </summary>
public class SettingsViewModel : DependencyObject
{
    private readonly ILogger<SettingsViewModel> _logger;
    private readonly IAuthService _authService;
    private readonly InternalCommandCreator _internalCommandCreator;
    private readonly IHttpService _httpService;
    private readonly INotificationService _notificationService;
    private readonly IConfiguration _configuration;

    /// <summary>
    /// Each read of these properties builds a new RelayCommand instance, and the command argument
    /// is ignored.
    /// </summary>
    public RelayCommand SignInCommand => new(o => SignIn());
    public RelayCommand SignOutCommand => new(o => SignOut());
    public RelayCommand CreateAccountCommand => new(o => CreateAccount());
    public RelayCommand TestConnectionCommand => new(o => TestConnection());

    #region WinRT Registry    

    /// <summary>
    /// Per-user Run key under HKEY_CURRENT_USER, whose values Windows starts when the user signs
    /// in; the name below identifies this program's entry in it.
    /// </summary>
    private readonly string _startOnWindowsSignInRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
    private readonly string _startOnWindowsSignInRegName = "OceanSyncStartup";

    #endregion WinRT Registry


    /// <summary>
    /// Leaves every service field null and subscribes to nothing, so the commands, the connection
    /// test and the pause options need the constructor below.
    /// </summary>
    public SettingsViewModel() { }

    /// <summary>
    /// Chains to the parameterless constructor first, then stores the services before anything
    /// below uses them.
    /// </summary>
    public SettingsViewModel(ILogger<SettingsViewModel> logger,
        IAuthService authService, InternalCommandCreator internalCommandCreator,
        IHttpService httpService, INotificationService notificationService,
        IConfiguration configuration) : this()
    {
        _logger = logger;
        _authService = authService;
        _internalCommandCreator = internalCommandCreator;
        _httpService = httpService;
        _notificationService = notificationService;
        _configuration = configuration;

        // Handlers are attached first; the status check below then calls one of them directly with
        // a null sender to seed UserName and the button states.
        _authService.UserSignedIn += UserSignedIn;
        _authService.UserSignedOut += UserSignedOut;

        _notificationService.MessageSent += NotificationServiceOnMessageSent;

        var version = Assembly.GetEntryAssembly()?.GetName().Version;
        if (version != null)
            OceanSyncVersion = version.ToString();

        // User sign in/out status
        if (_authService.IsLoggedIn())
            UserSignedIn(null, EventArgs.Empty);
        else
            UserSignedOut(null, EventArgs.Empty);

        // Local saved settings
        PauseForMeteredNetwork = RegistryHelper.ReadIntFromOceanSyncRegistry("PauseForMeteredNetwork") > 0;
        // These setters put the value into the dependency property, but since it was just read
        // from the registry their comparison finds no difference, so nothing is written back or
        // broadcast.
        PauseForBatterySaverMode = RegistryHelper.ReadIntFromOceanSyncRegistry("PauseForBatterySaverMode") > 0;
        // This setter has no comparison, so the value just read is written straight back to the
        // registry.
        NotifyIfNotLoggedInToPrime = RegistryHelper.ReadIntFromOceanSyncRegistry("NotifyIfNotLoggedInToPrime") > 0;

        // Windows autostart
        StartSyncAfterSignInToWindows = RegistryHelper.ReadIntFromOceanSyncRegistry("StartSyncAfterSignInToWindows") > 0;

        // Sync-time; nothing is stored before the first authenticated cloud connection, and the
        // string is stored already formatted in the current culture.
        if (DateTime.TryParse(RegistryHelper.ReadStringFromOceanSyncRegistry("LastAuthCloudConnection"), out var lastSyncDateTime))
        {
            // convert from universal time to local time
            lastSyncDateTime = lastSyncDateTime.ToLocalTime();

            // ToLocalTime treats an Unspecified-kind parse result as UTC, so on a UTC+2 machine a
            // stored 10:00 becomes 12:00; ToString then formats it in the current culture. If
            // parsing fails, LastSyncDateTime stays null.
            LastSyncDateTime = lastSyncDateTime.ToString();     // always store a local time
        }
    }

    /// <summary>
    /// Reacts to two hub messages; any other ActionMessage passes through the switch with no
    /// effect.
    /// </summary>
    private void NotificationServiceOnMessageSent(object sender, MessageHubEventArgs args)
    {
        switch (args.ActionMessage)
        {
            case NotificationActionMessage.EnableSignIn:
                // Re-reads the login state instead of relying on the message, so the buttons
                // reflect both the auth service and the current ConnectedToNext registry flag.
                SetSignInState(_authService.IsLoggedIn());
                break;
            case NotificationActionMessage.UpdateLastSyncTime:
                // Same local-time conversion as the constructor, but a plain Parse: unlike the
                // constructor's TryParse, a bad stored value throws here.
                var lastSyncDateTime = DateTime.Parse(RegistryHelper.ReadStringFromOceanSyncRegistry("LastAuthCloudConnection"));
                // convert from universal time to local time
                lastSyncDateTime = lastSyncDateTime.ToLocalTime();

                LastSyncDateTime = lastSyncDateTime.ToString();     // always store a local time
                break;
        }
    }

    /// <summary>
    /// Runs three checks in sequence, each only if the previous one passed: general internet, a
    /// ping of the configured gateway, then the cloud API. Being async void, it returns to the
    /// command at the first await, and any exception from the HTTP service is raised on the
    /// captured synchronization context instead of reaching a caller.
    /// </summary>
    private async void TestConnection()
    {
        // Test the internet connection and alert the user with a simple dialog box
        // with just OK that has text stating what happened...
        DiagnosticText = @"Checking internet connection... " + '\t';
        if (await _httpService.CheckInternetConnection())
        {
            DiagnosticText += @"Internet connection successfully established!" + "\r\n";
        }
        else
        {
            DiagnosticText += @"No internet connection identified!" + "\r\n";
            DiagnosticText += @"--> Make sure that you have an active internet connection" + "\r\n\r\n";
            return; //<--- can't check anything...
        }

        // Check the OceanSync cloud gateway (Basic DNS or Ping)
        var oceanCloudGateway = _configuration.GetSection("OceanCloud").GetValue<string>("OceanCloudGateway");
        // GetValue<string> yields null when the OceanCloud:OceanCloudGateway key is absent; that
        // null is then passed to PingHost and shows as an empty host in the hint.
        DiagnosticText += @"Checking melmeRio connection... " + '\t';
        if (await _httpService.PingHost(oceanCloudGateway, 5))
        {
            DiagnosticText += @"melmeRio connection successfully established!" + "\r\n";
        }
        else
        {
            DiagnosticText += @"melmeRio connection failed!" + "\r\n\r\n";
            DiagnosticText += @$"--> Make sure that your firewall allows access to {oceanCloudGateway}" + "\r\n\r\n";
            return;
        }

        // Check the OceanSync cloud connection (API)
        DiagnosticText += @"Verifying melmeRio connection... " + '\t';
        if (await _httpService.CheckOceanCloudConnection(10))
        {
            DiagnosticText += @"melmeRio connection successfully verified!" + "\r\n";
        }
        else
        {
            DiagnosticText += @"melmeRio connection failed!" + "\r\n\r\n";
            // The port is read only on this failure path, for the hint text; a missing key leaves
            // the port blank in the message.
            var oceanCloudGatewayPort = _configuration.GetSection("OceanCloud").GetValue<string>("OceanCloudGatewayPort");
            DiagnosticText += @$"--> Make sure that your firewall allows access to {oceanCloudGateway} on port {oceanCloudGatewayPort}" + "\r\n\r\n";
        }
    }

    /// <summary>
    /// Sign-in and account creation are offered only when signed out and the ConnectedToNext
    /// registry value is above zero, while sign-out simply follows the signed-in flag. Example:
    /// signed out with ConnectedToNext 0 leaves all three buttons disabled. Invoke blocks the
    /// caller until the block has run on the UI thread.
    /// </summary>
    public void SetSignInState(bool signedIn)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            SignInEnabled = !signedIn && RegistryHelper.ReadIntFromOceanSyncRegistry("ConnectedToNext") > 0;
            SignOutEnabled = signedIn;
            CreateAccountEnabled = !signedIn && RegistryHelper.ReadIntFromOceanSyncRegistry("ConnectedToNext") > 0;
        });
    }

    /// <summary>
    /// Also called once by the constructor with a null sender; the fixed text replaces any email
    /// shown before.
    /// </summary>
    private void UserSignedOut(object sender, EventArgs e)
    {
        UserName = "User not signed in";
        SetSignInState(false);
    }

    /// <summary>
    /// If the auth service has no local user, UserName keeps its previous text while the buttons
    /// still switch to the signed-in state.
    /// </summary>
    private void UserSignedIn(object sender, EventArgs e)
    {
        var user = _authService.GetLocalUser();
        if (user != null)
            UserName = user.Email;
        SetSignInState(true);
    }

    /// <summary>
    /// Wait blocks the calling thread, normally the UI thread when a button runs the command, until
    /// the task finishes; a failed task surfaces here as an AggregateException.
    /// </summary>
    private void SignIn()
    {
        _internalCommandCreator.SignIn().Wait();
    }
    private void SignOut()
    {
        _internalCommandCreator.SignOut().Wait();
    }
    private void CreateAccount()
    {
        _internalCommandCreator.SignIn().Wait();
    }

    #region Settings
    /// <summary>
    /// The getter reads the registry rather than the dependency property, so it reports the stored
    /// setting.
    /// </summary>
    public bool StartSyncAfterSignInToWindows
    {
        get
        {
            return RegistryHelper.ReadIntFromOceanSyncRegistry("StartSyncAfterSignInToWindows") > 0;
        }
        set
        {
            // Setting the dependency property first fires the change callback, which re-enters
            // this setter with the same value; that inner call writes the registry and the Run
            // key, so when control returns here the comparison finds no difference and nothing
            // runs twice.
            Application.Current.Dispatcher.Invoke(() => { SetValue(StartSyncAfterSignInToWindowsProperty, value); });

            var currentValue = RegistryHelper.ReadIntFromOceanSyncRegistry("StartSyncAfterSignInToWindows") > 0;
            if (currentValue != value)
            {
                RegistryHelper.WriteIntToOceanSyncRegistry("StartSyncAfterSignInToWindows", Convert.ToInt32(value));
                UpdateStartupWindowsRegistry();
            }
        }
    }

    /// <summary>
    /// Takes the desired state from the stored flag, not from a parameter, so it has to run after
    /// the registry write above.
    /// </summary>
    private void UpdateStartupWindowsRegistry()
    {
        if (RegistryHelper.ReadIntFromOceanSyncRegistry("StartSyncAfterSignInToWindows") > 0)
            AddRegStartupWindows();
        else
            RemoveRegStartupWindows();
    }

    /// <summary>
    /// The executable path is quoted so a path containing spaces is read as one program. OpenSubKey
    /// returns null if the Run key is missing, and then nothing is written; if MainModule is null
    /// the stored value is just a pair of quotes.
    /// </summary>
    private void AddRegStartupWindows()
    {
        using var regKey = Registry.CurrentUser.OpenSubKey(_startOnWindowsSignInRegKey, true);

        var sAppPath = "\"" + Process.GetCurrentProcess().MainModule?.FileName + "\"";

        regKey?.SetValue(_startOnWindowsSignInRegName, sAppPath);
    }

    private void RemoveRegStartupWindows()
    {
        using var regKey = Registry.CurrentUser.OpenSubKey(_startOnWindowsSignInRegKey, true);
        
        // Passing false stops DeleteValue from throwing when the entry does not exist, so turning
        // the option off when no entry is present does not throw.
        regKey?.DeleteValue(_startOnWindowsSignInRegName, false);
    }

    /// <summary>
    /// Defaults to false; the callback runs only when the value actually changes, not when the same
    /// value is set again.
    /// </summary>
    public static readonly DependencyProperty StartSyncAfterSignInToWindowsProperty =
        DependencyProperty.Register("StartSyncAfterSignInToWindows", typeof(bool), typeof(SettingsViewModel),
            new PropertyMetadata(false, StartSyncAfterSignInToWindowsCallback));

    /// <summary>
    /// Routes binding writes into the CLR setter so that changes made in the window are persisted;
    /// the cast relies on the property being registered only for this type.
    /// </summary>
    private static void StartSyncAfterSignInToWindowsCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        SettingsViewModel control = (SettingsViewModel)d;
        control.StartSyncAfterSignInToWindows = (bool)e.NewValue;
    }

    public bool PauseForBatterySaverMode
    {
        get
        {
            return RegistryHelper.ReadIntFromOceanSyncRegistry("PauseForBatterySaverMode") > 0;
        }
        set
        {
            // Compared against the stored setting, because a change made in the window has already
            // set the dependency property; the message is sent once per change.
            Application.Current.Dispatcher.Invoke(() => { SetValue(PauseForBatterySaverModeProperty, value); });
            if (value != RegistryHelper.ReadIntFromOceanSyncRegistry("PauseForBatterySaverMode") > 0)
            {
                RegistryHelper.WriteIntToOceanSyncRegistry("PauseForBatterySaverMode", Convert.ToInt32(value));

                // Sent after the registry write, so listeners that read the registry see the new
                // value.
                _notificationService.SendMessage(NotificationActionMessage.PauseForBatterySaverModeChanged);
            }
        }
    }
    public static readonly DependencyProperty PauseForBatterySaverModeProperty =
        DependencyProperty.Register("PauseForBatterySaverMode", typeof(bool), typeof(SettingsViewModel),
            new PropertyMetadata(false, PauseForBatterySaverModeCallback));
    private static void PauseForBatterySaverModeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        SettingsViewModel control = (SettingsViewModel)d;
        control.PauseForBatterySaverMode = (bool)e.NewValue;
    }

    public bool PauseForMeteredNetwork
    {
        get
        {
            // Unlike the other options, this getter reads the dependency property, not the
            // registry; the setter keeps the two equal.
            return (bool)GetValue(PauseForMeteredNetworkProperty);
        }
        set
        {
            Application.Current.Dispatcher.Invoke(() => { SetValue(PauseForMeteredNetworkProperty, value); });
            if (value != RegistryHelper.ReadIntFromOceanSyncRegistry("PauseForMeteredNetwork") > 0)
            {
                RegistryHelper.WriteIntToOceanSyncRegistry("PauseForMeteredNetwork", Convert.ToInt32(value));

                _notificationService.SendMessage(NotificationActionMessage.PauseForMeteredNetworkChanged);
            }
        }
    }
    public static readonly DependencyProperty PauseForMeteredNetworkProperty =
        DependencyProperty.Register("PauseForMeteredNetwork", typeof(bool), typeof(SettingsViewModel),
            new PropertyMetadata(false, PauseForMeteredNetworkCallback));
    private static void PauseForMeteredNetworkCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        SettingsViewModel control = (SettingsViewModel)d;
        control.PauseForMeteredNetwork = (bool)e.NewValue;
    }

    public bool NotifyIfNotLoggedInToPrime {
        get
        {
            return RegistryHelper.ReadIntFromOceanSyncRegistry("NotifyIfNotLoggedInToPrime") > 0;
        }
        set
        {
            Application.Current.Dispatcher.Invoke(() => { SetValue(NotifyIfNotLoggedInToPrimeProperty, value); });
            // There is no comparison or message here: every set writes the registry, including the
            // re-entrant call made from the change callback.
            RegistryHelper.WriteIntToOceanSyncRegistry("NotifyIfNotLoggedInToPrime", Convert.ToInt32(value));
        }
    }

    public static readonly DependencyProperty NotifyIfNotLoggedInToPrimeProperty =
        DependencyProperty.Register("NotifyIfNotLoggedInToPrime", typeof(bool), typeof(SettingsViewModel),
            new PropertyMetadata(false, NotifyIfNotLoggedInToPrimeCallback));
    private static void NotifyIfNotLoggedInToPrimeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        SettingsViewModel control = (SettingsViewModel)d;
        control.NotifyIfNotLoggedInToPrime = (bool)e.NewValue;
    }

    #endregion

    /// <summary>
    /// The display values below only marshal SetValue onto the UI thread; their getters call
    /// GetValue directly, which throws when called from a thread other than the UI thread.
    /// </summary>
    public string UserName
    {
        get { return (string)GetValue(UserNameProperty); }
        set
        {
            Application.Current.Dispatcher.Invoke(() => { SetValue(UserNameProperty, value); });
        }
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

    public bool CreateAccountEnabled
    {
        get
        {
            return (bool)GetValue(CreateAccountEnabledProperty);
        }
        set
        {
            Application.Current.Dispatcher.Invoke(() => { SetValue(CreateAccountEnabledProperty, value); });
        }
    }

    public string OceanSyncVersion
    {
        get
        {
            return (string)GetValue(OceanSyncVersionProperty);
        }
        set
        {
            Application.Current.Dispatcher.Invoke(() => { SetValue(OceanSyncVersionProperty, value); });
        }
    }

    /// <summary>
    /// TestConnection builds this text with repeated +=, so each step's output is appended to what
    /// the earlier steps wrote.
    /// </summary>
    public string DiagnosticText
    {
        get
        {
            return (string)GetValue(DiagnosticTextProperty);
        }
        set
        {
            Application.Current.Dispatcher.Invoke(() => { SetValue(DiagnosticTextProperty, value); });
        }
    }

    public string LastSyncDateTime
    {
        get
        {
            return (string)GetValue(LastSyncDateTimeProperty);
        }
        set
        {
            Application.Current.Dispatcher.Invoke(() => { SetValue(LastSyncDateTimeProperty, value); });
        }
    }

    /// <summary>
    /// A null metadata gives these string properties a default of null and no change callback; the
    /// bool button states default to false, so the buttons start disabled until SetSignInState
    /// runs.
    /// </summary>
    public static readonly DependencyProperty UserNameProperty =
        DependencyProperty.Register("UserName", typeof(string), typeof(SettingsViewModel), null);

    public static readonly DependencyProperty SignInEnabledProperty =
        DependencyProperty.Register("SignInEnabled", typeof(bool), typeof(SettingsViewModel), new PropertyMetadata(false));

    public static readonly DependencyProperty SignOutEnabledProperty =
        DependencyProperty.Register("SignOutEnabled", typeof(bool), typeof(SettingsViewModel), new PropertyMetadata(false));

    public static readonly DependencyProperty CreateAccountEnabledProperty =
        DependencyProperty.Register("CreateAccountEnabled", typeof(bool), typeof(SettingsViewModel), new PropertyMetadata(false));

    public static readonly DependencyProperty OceanSyncVersionProperty =
        DependencyProperty.Register("OceanSyncVersion", typeof(string), typeof(SettingsViewModel), null);

    public static readonly DependencyProperty LastSyncDateTimeProperty =
        DependencyProperty.Register("LastSyncDateTime", typeof(string), typeof(SettingsViewModel), null);

    public static readonly DependencyProperty DiagnosticTextProperty =
        DependencyProperty.Register("DiagnosticText", typeof(string), typeof(SettingsViewModel), null);

}
