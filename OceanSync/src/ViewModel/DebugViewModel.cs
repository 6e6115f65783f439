/*
 * View model behind the debug window, exposing log text, a log-level filter and a snapshot of the
 * database queue as WPF dependency properties. The constructor starts a background loop that every
 * two seconds reloads every queue row from a fresh SyncDbContext on the UI dispatcher.
 * StartFetchingLogs runs a second loop that polls LogService while IsDebugWindowActive is true and
 * PauseLogviewer is false. Both loops watch the shared CancellationTokenSource. Two commands
 * either clear the log buffer or open the configured log folder in Explorer.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities;
using OceanSync.DesktopApp.Models.LogProviders;
using OceanSync.Helper;

namespace OceanSync.ViewModel;

public class DebugViewModel : DependencyObject
{
    private RelayCommand _logViewClearBtn;
    private RelayCommand _openLogsFolderBtn;
    private readonly ILogger<DebugViewModel> _logger;
    private readonly IConfiguration _config;
    private readonly LogService _logService;
    private readonly CancellationTokenSource _cancellationTokenSource;
    private readonly DbContextOptions<SyncDbContext> _dbContextOptions;

    /// <summary>
    /// Takes the path argument of the first Serilog sink and expands environment variables in it.
    /// If the setting is absent it falls back to a bare file name, which has no directory part.
    /// </summary>
    public string LogFilesPath
    {
        get
        {
            return Path.GetDirectoryName(Environment.ExpandEnvironmentVariables(_config.GetSection("Serilog:WriteTo:0:Args:path")?.Value ?? "OceanSync.txt"));
        }
    }

    /// <summary>
    /// DebugWindow sets this field on activation and clears it on closing. The log polling loop
    /// exits once it reads false.
    /// </summary>
    public bool IsDebugWindowActive = false;
    public ICommand LogViewClearBtn
    {
        get
        {
            // The command is created lazily on first access and cached, so the view always gets
            // the same command instance.
            return _logViewClearBtn ??= new RelayCommand(PerformLogViewClearBtn);
        }
    }

    public ICommand OpenLogsFolderBtn
    {
        get { return _openLogsFolderBtn ??= new RelayCommand(PerformOpenLogsFolderBtn); }
    }

    /// <summary>
    /// SetValue on a dependency property must run on the UI thread, which is why background loops
    /// reach DebugText through the dispatcher.
    /// </summary>
    public static readonly DependencyProperty DebugTextProperty = DependencyProperty.Register(nameof(DebugText), typeof(string), typeof(DebugViewModel), new PropertyMetadata());

    public string DebugText
    {
        get => (string)GetValue(DebugTextProperty);
        set => SetValue(DebugTextProperty, value);
    }

    /// <summary>
    /// While this is true, StartFetchingLogs skips refreshing DebugText, so the visible text stays
    /// frozen.
    /// </summary>
    public bool PauseLogviewer { get; set; }
    private ComboBoxItem _selectedLogLevel;
    public ComboBoxItem SelectedLogLevel
    {
        get => _selectedLogLevel;
        // Changing the filter refreshes the text at once rather than waiting for the next poll.
        // The item's Content text is passed as the level name, or null when nothing is selected.
        set
        {
            _selectedLogLevel = value;
            DebugText = _logService.GetFormattedLogs(SelectedLogLevel?.Content?.ToString());
        }
    }
    public static readonly DependencyProperty QueueItemsProperty = DependencyProperty.Register(nameof(QueueItems), typeof(ObservableCollection<OceanQueueItem>), typeof(DebugViewModel), new PropertyMetadata());

    public ObservableCollection<OceanQueueItem> QueueItems
    {
        get
        {
            return (ObservableCollection<OceanQueueItem>)GetValue(QueueItemsProperty);
        }
        set
        {
            SetValue(QueueItemsProperty, value);
        }
    }
    
    public DebugViewModel()
    {
        
    }
    
    public DebugViewModel(ILogger<DebugViewModel> logger, IConfiguration config, LogService logService, CancellationTokenSource cancellationTokenSource, DbContextOptions<SyncDbContext> dbContextOptions)
    {
        _logger = logger;
        _config = config;
        _logService = logService;
        _cancellationTokenSource = cancellationTokenSource;
        _dbContextOptions = dbContextOptions;
        
        // The lambda is async, so StartNew completes at the first await and the token only guards
        // the start. The loop itself stops by checking IsCancellationRequested before each
        // two-second wait.
        _ = Task.Factory.StartNew(async () => {
            while (!_cancellationTokenSource.IsCancellationRequested)
            {
                await Task.Delay(2000);
                UpdateQueue();
            }
        }, _cancellationTokenSource.Token);
    }

    private void UpdateQueue()
    {
        // Invoke blocks the background loop until the UI thread has run the refresh, because the
        // ObservableCollection must be changed on that thread.
        Application.Current.Dispatcher.Invoke(() =>
        {
            // A new context is used per refresh and disposed when the lambda ends, so each poll
            // reads from the database instead of reusing an older context's tracked entities.
            using var db = new SyncDbContext(_dbContextOptions);
            if (QueueItems == null)
            {
                QueueItems = new ObservableCollection<OceanQueueItem>();
            }
                
            // The code clears and re-adds rather than replacing the collection, so bindings keep
            // the same instance. For example, three rows in the table give three Add calls.
            QueueItems.Clear();
            foreach (var item in db.QueueItem)
            {
                QueueItems.Add(item);
            }
        });
    }

    /// <summary>
    /// DebugWindow calls this each time it becomes active after being inactive. The 200 ms sleep
    /// means clearing IsDebugWindowActive ends the loop within about one interval.
    /// </summary>
    public void StartFetchingLogs()
    {
        Task.Factory.StartNew(() =>
        {
            while (!_cancellationTokenSource.IsCancellationRequested && IsDebugWindowActive)
            {
                Thread.Sleep(200);
                if (!PauseLogviewer)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        DebugText = _logService.GetFormattedLogs(SelectedLogLevel?.Content?.ToString());
                    });
                }
            }
        }, _cancellationTokenSource.Token);
    }

    /// <summary>
    /// The code clears the buffer and then rereads it with the current filter, so the view shows
    /// the cleared state at once even while polling is paused.
    /// </summary>
    private void PerformLogViewClearBtn(object commandParameter)
    {
        _logService.Clear();
        Application.Current.Dispatcher.Invoke(() =>
        {
            DebugText = _logService.GetFormattedLogs(SelectedLogLevel?.Content?.ToString());
        });
    }

    private void PerformOpenLogsFolderBtn(object commandParameter)
    {
        // LogFilesPath is recomputed from configuration on every access.
        if (Directory.Exists(LogFilesPath))
        {
            Process.Start("explorer.exe", LogFilesPath);
        }
        else
        {
            MessageBox.Show("Could not find logs folder");
        }
    }
}
