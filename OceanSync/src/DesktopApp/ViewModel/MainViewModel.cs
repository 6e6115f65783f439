/*
 * View model for the tray main window. It holds the notification list and the status text and
 * icon, reacts to events from the notification and auth services, and exposes commands that open
 * the settings window, web pages or hide the main window. Every dependency property setter queues
 * its SetValue on the UI dispatcher with BeginInvoke, so a read right after a set can still return
 * the old value. Changes to the notification list go one way: the view model asks the service to
 * remove items, and the service's InfoRemoved event is what actually takes them out of
 * NotificationList, which stays newest-first and capped at 40 entries.
 */
using System.Diagnostics;
using System.Windows;
using Caliburn.Micro;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.EventArguments;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.Services;
using OceanSync.DesktopApp.Views;
using OceanSync.Helper;
using OceanSync.Views;
using Application = System.Windows.Application;

namespace OceanSync.DesktopApp.ViewModel;

public class MainViewModel : DependencyObject
{
    /// <summary>
    /// Each get builds a new RelayCommand; the command objects hold no state of their own.
    /// </summary>
    public RelayCommand SignInCommand => new RelayCommand(o => SignIn());

    public BindableCollection<NotificationItem> NotificationList { get; set; }

    public static readonly DependencyProperty StatusProperty
        = DependencyProperty.Register("Status", typeof(string), typeof(MainViewModel), new PropertyMetadata(null));

    public string Status
    {
        get => (string)GetValue(StatusProperty);
        // The write is queued, not applied, so it needs Application.Current and takes effect only
        // when the dispatcher runs it.
        set => Application.Current.Dispatcher.BeginInvoke(
                   () => SetValue(StatusProperty, value)
        );
    }

    public static readonly DependencyProperty StatusIconProperty
        = DependencyProperty.Register("StatusIcon", typeof(string), typeof(MainViewModel), new PropertyMetadata(null));

    public string StatusIcon
    {
        get => (string)GetValue(StatusIconProperty);
        set => Application.Current.Dispatcher.BeginInvoke(
                   () => SetValue(StatusIconProperty, value)
        );
    }

    public static readonly DependencyProperty ClearButtonVisibilityProperty
        = DependencyProperty.Register("ClearButtonVisibility", typeof(Visibility), typeof(MainViewModel), new PropertyMetadata(Visibility.Visible));

    public Visibility ClearButtonVisibility
    {
        get => (Visibility)GetValue(ClearButtonVisibilityProperty);
        set => Application.Current.Dispatcher.BeginInvoke(
                   () => SetValue(ClearButtonVisibilityProperty, value)
        );
    }

    public RelayCommand ClearListCommand => new RelayCommand(o => ClearList());

    private NotificationItem _selectedNotificationItem;
    private readonly ILogger<MainViewModel> _logger;
    private readonly INotificationService _notificationService;
    private readonly IServiceProvider _serviceProvider;

    /// <summary>
    /// Selecting an item consumes it: its action runs and the service is asked to remove it, so the
    /// selection does not stay visible.
    /// </summary>
    public NotificationItem SelectedNotificationItem
    {
        get => _selectedNotificationItem;
        set
        {
            _selectedNotificationItem = value;
            RemoveItem(_selectedNotificationItem);
        }
    }

    public static readonly DependencyProperty UserSignInEnabledProperty
        = DependencyProperty.Register("UserSignInEnabled", typeof(bool), typeof(MainViewModel), new PropertyMetadata(false));

    public bool UserSignInEnabled
    {
        get => (bool)GetValue(UserSignInEnabledProperty);
        set => Application.Current.Dispatcher.BeginInvoke(
                   () => SetValue(UserSignInEnabledProperty, value)
        );
    }

    public RelayCommand VisitOnlineCommand => new RelayCommand(o => VisitOnline());
    public RelayCommand SettingsCommand => new RelayCommand(o => Settings());
    public RelayCommand HelpCommand => new RelayCommand(o => Help());
    public RelayCommand HideCommand => new RelayCommand(o => Hide());
    private readonly SyncOrchestration _syncOrchestration;
    private readonly IAuthService _authService;
    private readonly IConfiguration _configuration;

    /// <summary>
    /// This constructor leaves every service field and NotificationList null, so any command or
    /// event path that uses them would throw.
    /// </summary>
    public MainViewModel()
    {
    }

    public MainViewModel(ILogger<MainViewModel> logger,
        INotificationService notificationService,
        IServiceProvider serviceProvider,
        SyncOrchestration syncOrchestration,
        IAuthService authService,
        IConfiguration configuration)
    {
        StatusIcon = Icons.timer_sand;
        _logger = logger;
        _serviceProvider = serviceProvider;
        _syncOrchestration = syncOrchestration;
        _authService = authService;
        _configuration = configuration;
        StatusIcon = Icons.timer_sand;
        _notificationService = notificationService;
        // Each service event is routed to a handler below; most of them marshal to the dispatcher
        // before touching bound state.
        _notificationService.InfoAdded += NotificationServiceOnNotificationAdded;
        _notificationService.InfoRemoved += NotificationServiceOnNotificationRemoved;
        _notificationService.InfoUpdated += NotificationServiceOnNotificationUpdated;
        _notificationService.StatusChanged += NotificationServiceOnStatusChanged;
        _notificationService.ShowWindowRequested += NotificationServiceOnShowWindowRequested;
        _notificationService.MessageSent += NotificationServiceOnMessageSent;
        _authService.UserSignedIn += AuthServiceOnUserSignedIn;
        _authService.UserSignedOut += AuthServiceOnUserSignedOut;

        // Set default sign-in state
        UserSignInEnabled = false;

        NotificationList = new BindableCollection<NotificationItem>();
        // The handler is attached before any item arrives so the clear button's visibility follows
        // every change from the start.
        NotificationList.CollectionChanged += NotificationListOnCollectionChanged;
        // Starts collapsed because the list is empty; the CollectionChanged handler shows it once
        // an item is added.
        ClearButtonVisibility = Visibility.Collapsed;
    }

    private void NotificationServiceOnMessageSent(object sender, MessageHubEventArgs args)
    {
        switch (args.ActionMessage)
        {
            case NotificationActionMessage.OpenDiagnostics:
                Diagnostics();
                break;
            case NotificationActionMessage.EnableSignIn:
                // EnableSignIn only turns sign-in on while no user is logged in; DisableSignIn
                // turns it off unconditionally.
                UserSignInEnabled = !_authService.IsLoggedIn();
                break;
            case NotificationActionMessage.DisableSignIn:
                UserSignInEnabled = false;
                break;
        }
    }

    private void AuthServiceOnUserSignedOut(object sender, EventArgs e)
    {
        // Sign-in is offered again after sign-out only when the registry value "ConnectedToNext"
        // is greater than zero; otherwise the flag stays as it was.
        if (OceanSync.DesktopApp.Helper.RegistryHelper.ReadIntFromOceanSyncRegistry("ConnectedToNext") > 0)
        {
            UserSignInEnabled = true;
        }
    }

    private void AuthServiceOnUserSignedIn(object sender, EventArgs e)
    {
        UserSignInEnabled = false;
    }

    private void SignIn()
    {
        _syncOrchestration.SignIn();
    }

    private void ClearList()
    {
        // Alert items are kept; the rest are removed through the service, and the list shrinks
        // when InfoRemoved fires for each one.
        var nonAletItems = _notificationService.GetAllNotificationItems().Where(notificationItem => !notificationItem.IsAlert);
        foreach (var nonAlertInfo in nonAletItems)
        {
            _notificationService.RemoveNotification(nonAlertInfo);
        }
    }

    private void NotificationServiceOnShowWindowRequested(object sender, EventArgs args)
    {
        // GetService returns null when MainWindow is not registered, and the null-conditional call
        // then does nothing.
        var mainWindow = _serviceProvider.GetService<MainWindow>();
        mainWindow?.ShowNextToMouse();
    }

    private void VisitOnline()
    {
        Hide();
        // The target address comes from configuration key OceanCloud:OceanCloudWeb;
        // UseShellExecute makes the shell open it in the default browser.
        Process.Start(new ProcessStartInfo(_configuration.GetSection("OceanCloud").GetValue<string>("OceanCloudWeb")) { UseShellExecute = true });
    }

    private void Help()
    {
        Hide();
        Process.Start(new ProcessStartInfo("https://www.vendor-support.example/support") { UseShellExecute = true });
    }

    private void Settings()
    {
        Hide();

        // Settings and Diagnostics share the same window and differ only in the tab passed to
        // SetTab after Show.
        var settingsWindow = _serviceProvider.GetService<SettingsWindow>();
        settingsWindow?.Show();
        settingsWindow?.SetTab("Settings");
    }

    private void Diagnostics()
    {
        Hide();

        var settingsWindow = _serviceProvider.GetService<SettingsWindow>();
        settingsWindow?.Show();
        settingsWindow?.SetTab("Diagnostics");
    }

    private void Hide()
    {
        var mainWindow = _serviceProvider.GetService<MainWindow>();
        mainWindow?.Hide();
    }

    private void NotificationServiceOnStatusChanged(object? sender, StatusEventArgs args)
    {
        Status = args.Title;
        StatusIcon = args.Icon;
    }

    private void NotificationServiceOnNotificationAdded(object? sender, AddNotificationEventArgs args)
    {
        var info = args.NotificationItem;
        Application.Current.Dispatcher.BeginInvoke(() =>
        {
            // New items go to index 0 so the newest is on top; when a 41st arrives, the last
            // (oldest) entry is dropped, returning the count to 40.
            NotificationList.Insert(0, info);
            if (NotificationList.Count > 40)
            {
                NotificationList.RemoveAt(NotificationList.Count - 1);
            }
        });
    }

    private void NotificationServiceOnNotificationRemoved(object? sender, RemoveNotificationEventArgs args)
    {
        var removedNotificationItem = args.NotificationItem;
        Application.Current.Dispatcher.BeginInvoke(() =>
        {
            // Matching is by Id rather than by reference, because the event may carry a different
            // instance; an unknown Id is ignored.
            var notificationItem = NotificationList.FirstOrDefault(item => item.Id == removedNotificationItem.Id);
            if (notificationItem is not null) NotificationList.Remove(notificationItem);
        });
    }

    private void NotificationServiceOnNotificationUpdated(object? sender, UpdateNotificationEventArgs args)
    {
        var updatedNotificationItem = args.NotificationItem;
        Application.Current.Dispatcher.BeginInvoke(() =>
        {
            var notificationItem = NotificationList.FirstOrDefault(item => item.Id == updatedNotificationItem.Id);
            if (notificationItem is not null)
            {
                // The old instance is replaced by the updated one and moved to the top, so an
                // update also counts as the newest entry.
                NotificationList.Remove(notificationItem);
                NotificationList.Insert(0, updatedNotificationItem);
            }
        });
    }

    private void RemoveItem(NotificationItem? selectedNotificationItem)
    {
        if (selectedNotificationItem is null) return;

        // The item's action, if it has one, runs before the removal request goes to the service.
        selectedNotificationItem.NotificationAction?.Invoke();
        _notificationService.RemoveNotification(selectedNotificationItem);
    }

    private void NotificationListOnCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Runs on every collection change, so the clear button is visible exactly while the list
        // has at least one item.
        ClearButtonVisibility = NotificationList == null || !NotificationList.Any() ? Visibility.Collapsed : Visibility.Visible;
    }
}
