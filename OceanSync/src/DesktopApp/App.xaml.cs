/*
 * Runs the WPF desktop application's lifecycle: the constructor installs crash handlers, claims a
 * named OS mutex so only one instance runs, and builds the dependency-injection container. On
 * startup it migrates the program's own databases, prepares the hidden main window, debug window
 * and tray icon, then starts the sync server on a background task and the sync orchestration
 * loops. One singleton CancellationTokenSource is shared through the container, and cancelling it
 * on exit is how the running services are told to stop. The constructor must finish building the
 * container before OnStartup runs, because every step there resolves services from it.
 */
using H.NotifyIcon;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Serilog;
using Serilog.Events;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using AutoMapper;
using Elastic.Ingest.Elasticsearch;
using Elastic.Ingest.Elasticsearch.DataStreams;
using Elastic.Serilog.Sinks;
using Elastic.Transport;
using OceanSync.Core.Data;
using OceanSync.Core.Data.DbContextFactory;
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Helper;
using OceanSync.Core.Model;
using OceanSync.DesktopApp.Controllers;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.LogProviders;
using OceanSync.DesktopApp.Models.Repositories;
using OceanSync.DesktopApp.Models.Services;
using OceanSync.DesktopApp.Models.SyncCommands;
using OceanSync.DesktopApp.Models.SyncJobs;
using OceanSync.DesktopApp.Models.Factories;
using OceanSync.DesktopApp.ViewModel;
using OceanSync.DesktopApp.Views;
using OceanSync.Models.Helpers;
using OceanSync.Models.Interfaces;
using OceanSync.Models.Services;
using OceanSync.ViewModel;
using OceanSync.Views;
using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace OceanSync.DesktopApp
{
    public partial class App
    {
        /// <summary>
        /// Also the name of the OS mutex, so any process creating a mutex with this name contends
        /// for the same lock; it is also sent as a log property and as the x-origin-app request
        /// header.
        /// </summary>
        private const string AppName = "OceanSync";

        /// <summary>
        /// Initial and maximum count of one, so only one thread at a time can check and set
        /// _crashCaught.
        /// </summary>
        private readonly Semaphore _crashHandlingSemaphore = new(1, 1);
        private IConfiguration Config { get; set; }
        /// <summary>
        /// Stays null in a second instance, because the constructor returns before building it;
        /// crash handling uses null-conditional access for that reason.
        /// </summary>
        private IServiceProvider _serviceProvider;

        /// <summary>
        /// Created already owned by this process and kept until ReleaseMutex closes it.
        /// </summary>
        private Mutex _mutex;
        /// <summary>
        /// The same container singleton that other services receive, so cancelling it here reaches
        /// all of them.
        /// </summary>
        private CancellationTokenSource _cancelToken;
        /// <summary>
        /// The task running the sync server's connection loop; shutdown waits on it.
        /// </summary>
        private Task _httpServerThread;
        private TaskbarIcon _traybarIcon;
        /// <summary>
        /// Once set, any later exceptions are ignored, so at most one crash window opens per
        /// process.
        /// </summary>
        private bool _crashCaught;
        
        public App()
        {
            // Installed before the mutex and container exist, so a failure while they are being
            // built still reaches the crash window; logging and telemetry are skipped then because
            // _serviceProvider is still null.
            SetupUnhandledExceptionHandling(); // Call this at the beginning of the constructor
            // Create a global mutex

            _mutex = new Mutex(true, AppName, out var isMutexFree);

            // Check if another instance of the application is already running
            if (!isMutexFree)
            {
                // isMutexFree is false when another process already owns the mutex; returning here
                // skips building the container, which leaves _serviceProvider null.
                MessageBox.Show("OceanSync is already running!");
                Current.Shutdown();
                return;
            }

            var services = new ServiceCollection();
            // Besides registering services, this sets Config and the process-wide Json.NET
            // defaults.
            ConfigureServices(services);

            // Singletons are created lazily on first resolution, not here.
            _serviceProvider = services.BuildServiceProvider();
        }

        /// <summary>
        /// Three separate sources are needed because UI-thread, non-UI-thread and unobserved task
        /// exceptions are each raised through a different event.
        /// </summary>
        private void SetupUnhandledExceptionHandling()
        {
            // ExceptionObject is not guaranteed to be an Exception, so the cast can yield null.
            AppDomain.CurrentDomain.UnhandledException += (_, args) => HandleUnhandledException(args.ExceptionObject as Exception, "AppDomain.CurrentDomain.UnhandledException");
            TaskScheduler.UnobservedTaskException += (_, args) => HandleUnhandledException(args.Exception, "TaskScheduler.UnobservedTaskException");
            Dispatcher.UnhandledException += (_, args) =>
            {
                // Marking it handled keeps the dispatcher running, so the modal crash window can
                // still be shown on the UI thread.
                args.Handled = true;
                HandleUnhandledException(args.Exception, "Dispatcher.UnhandledException");
            };
        }

        /// <summary>
        /// The check and set of _crashCaught happen under the semaphore, then the crash is logged,
        /// queued for telemetry and shown in a modal CrashReportWindow on the UI thread. Example:
        /// two threads fail at once; the first sets the flag and shows the window, the second finds
        /// the flag set and returns.
        /// </summary>
        private void HandleUnhandledException(Exception? ex, string unhandledExceptionType)
        {
            _crashHandlingSemaphore.WaitOne();
            try
            {
                // Cancelled tasks are expected during shutdown and are never reported as crashes.
                if (ex is TaskCanceledException || _crashCaught)
                {
                    return;
                }
                _crashCaught = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on the early return as well, so the semaphore is always released.
                _crashHandlingSemaphore.Release();
            }

            _serviceProvider?.GetService<ILogger<App>>().LogError(ex, "Unexpected crash");
            // Wait blocks this thread until the exception is queued, which happens before the
            // window opens.
            _serviceProvider?.GetService<ITelemetricSyncer>().AddExceptionToQueue(ex).Wait();
            // Invoke is synchronous, so the failing thread stays blocked until the user closes the
            // dialog.
            Dispatcher.Invoke(() =>
            {
                // Null when the container was never built; it is passed on as is.
                var restartService = _serviceProvider?.GetService<RestartAppService>();
                var w = new CrashReportWindow(ex.ToString(), restartService);
                w.ShowDialog();
            });
        }
        
        private void ConfigureServices(ServiceCollection services)
        {
            // Must be set first: the lambdas below read Config when services are resolved later.
            Config = ConfigHelper.Config;
            
            services.AddSingleton<INotificationService, NotificationService>();
            services.AddLogging(c =>
            {
                // The sub-logger only passes Information and above to Elasticsearch, while sinks
                // read from configuration still receive Debug events.
                var logger = new LoggerConfiguration()
                    .ReadFrom.Configuration(Config)
                    .MinimumLevel.Debug()
                    .WriteTo.Logger(lc => lc
                        .Filter.ByIncludingOnly(evt => evt.Level >= LogEventLevel.Information)
                        .WriteTo.Elasticsearch(new[] { new Uri(Config["Elasticsearch:Uri"]) },
                        opts =>
                        {
                            // Elastic data streams are named type-dataset-namespace; the three
                            // parts come from these configuration keys.
                            opts.DataStream = new DataStreamName(Config["Elasticsearch:LogType"], Config["Elasticsearch:BuildConfig"], Config["Elasticsearch:Namespace"]);
                            // Bootstrap failures are not raised, so an unreachable cluster does
                            // not stop startup.
                            opts.BootstrapMethod = BootstrapMethod.Silent;
                        },
                        transport =>
                        {
                            // Authenticates to the cluster with the API key held in configuration.
                            transport.Authentication(new Elastic.Transport.ApiKey(Config["Elasticsearch:Apikey"]));
                        }))
                    .Enrich.FromLogContext()
                    .Enrich.WithMachineName()
                    .Enrich.WithAssemblyVersion()
                    .Enrich.WithProperty("AppName", AppName)
                    .Enrich.WithProperty("OriginApp", AppName)
                    .MinimumLevel.Override("System.Net.Http.HttpClient", LogEventLevel.Error)
                    .MinimumLevel.Override("Microsoft", LogEventLevel.Error)
                    .CreateLogger();
                
                // The false argument means the logging provider will not dispose this Serilog
                // logger.
                c.AddSerilog(logger, false);
                // Runs beside Serilog and receives the same events, subject to the filter below.
                c.AddProvider(new OceanSyncDebugProvider());
                c.AddFilter("Microsoft.*", LogLevel.Error); // ignore all logs from Microsoft assemblies
            });
            
            // Scoped: each scope gets its own context; the file lives in the OceanSync app-data
            // folder under the name configured in DBNames.
            services.AddDbContext<SyncDbContext>(options =>
                options.UseSqlite("Data Source = " + Path.Join(AppDataFolderHelper.GetOceanSyncFolder(),
                    Config.GetSection("DBNames").GetValue<string>("OceanSyncDbName"))), ServiceLifetime.Scoped);

            // A path stored in the registry takes precedence; a missing or empty value falls back
            // to the default OceanNext folder.
            var oceanDatabase = RegistryHelper.ReadStringFromOceanSyncRegistry("OceanDatabase");
            if (string.IsNullOrEmpty(oceanDatabase))
            {
                oceanDatabase = Path.Join(AppDataFolderHelper.GetOceanNextDbFolder(),
                    Config.GetSection("DBNames").GetValue<string>("OceanNextDbName"));
            }
            // The path is fixed when the service is registered, so a registry change takes effect
            // only after a restart.
            services.AddDbContext<OceanNextDbContext>(options =>
                options.UseSqlite("Data Source = " + oceanDatabase), ServiceLifetime.Scoped);
            services.AddDbContext<OceanNextQueueDbContext>(options =>
                options.UseSqlite("Data Source = " + Path.Join(AppDataFolderHelper.GetOceanSyncFolder(),
                    Config.GetSection("DBNames").GetValue<string>("OceanNextQueueDbName"))), ServiceLifetime.Scoped);
            
            // These singleton factories let long-lived services create short-lived contexts
            // themselves, as OnStartup does for migrations.
            services.AddSingleton<ICustomDbContextFactory<OceanNextDbContext>>(provider =>
                new OceanNextDbContextFactory(provider.GetRequiredService<DbContextOptions<OceanNextDbContext>>()));

            services.AddSingleton<ICustomDbContextFactory<SyncDbContext>>(provider =>
                new SyncDbContextFactory(provider.GetRequiredService<DbContextOptions<SyncDbContext>>()));
            services.AddSingleton<ICustomDbContextFactory<OceanNextQueueDbContext>>(provider =>
                new OceanNextQueueDbContextFactory(provider.GetRequiredService<DbContextOptions<OceanNextQueueDbContext>>()));
            
            services.AddTransient<CommandParser>();
            services.AddTransient<InternalCommandCreator>();
            services.AddTransient<OceanQueueItem>();
            services.AddTransient<CapabilitiesHelper>();
            
            services.AddTransient<IRepository, Repository>();
            services.AddSingleton<ThemesService>();
            services.AddSingleton<IConfiguration>(Config);
            // The token source that CancelServicesAndWaitThreads cancels on exit.
            services.AddSingleton<CancellationTokenSource>();
            services.AddSingleton<SyncCommandHelper>();
            // Registers this instance so services can reach ReleaseMutex and
            // CancelServicesAndWaitThreads.
            services.AddSingleton<App>(this);

            services.AddHttpClient("oceancloudgateway", client =>
            {
                client.BaseAddress = new Uri(Config.GetSection("OceanCloud").GetValue<string>("OceanCloudGateway")
                                             + ":"
                                             + Config.GetSection("OceanCloud").GetValue<string>("OceanCloudGatewayPort")
                );
                client.DefaultRequestHeaders.Add("x-origin-app", AppName);

            }).ConfigurePrimaryHttpMessageHandler(() =>
            {
                return new HttpClientHandler();
            });
            // Same host-plus-port pattern, with the port taken from the ConnectionPorts section.
            services.AddHttpClient("oceannext", client =>
            {
                client.BaseAddress = new Uri(Config.GetSection("OceanNext").GetValue<string>("BaseURI")
                                             + ":"
                                             + Config.GetSection("ConnectionPorts").GetValue<string>("TcpOceanNextCommandResponsePort")
                );
            }).ConfigurePrimaryHttpMessageHandler(() =>
            {
                // The connection is accepted only when the server certificate's thumbprint equals
                // the one from CertificateHandler.GetCert, and no local certificate rejects every
                // connection; the policy-error argument is not examined.
                return new HttpClientHandler
                {
                    ServerCertificateCustomValidationCallback = (message, certificate2, arg3, arg4) =>
                    {
                        
                        var cert = CertificateHandler.GetCert();
                        
                        if (cert == null)
                            return false;

                        return cert.Thumbprint == certificate2.Thumbprint;

                    }
                    
                    
                };
            });

            // Writes three-digit milliseconds followed by a literal Z.
            var isoDateTimeConverter = new Newtonsoft.Json.Converters.IsoDateTimeConverter
            {
                DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ"
            };

            // Applies to every JsonConvert call in the process that passes no settings of its own;
            // the factory runs per use while the converter instance is shared.
            JsonConvert.DefaultSettings = () =>
            {
                var settings = new JsonSerializerSettings();
                settings.ContractResolver = new DefaultContractResolver();
                settings.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
                settings.Converters = new JsonConverter[] { isoDateTimeConverter };

                return settings;
            };

            // Singletons, so each resolution returns the same window instance and its state
            // persists while hidden.
            services.AddSingleton<MainWindow>();
            services.AddSingleton<DebugWindow>();
            services.AddSingleton<MainWindow>();
            services.AddSingleton<SettingsWindow>();

            services
                .AddSingleton<MainViewModel>()
                .AddSingleton<TaskbarViewModel>()
                .AddSingleton<DebugViewModel>()
                .AddSingleton<SettingsViewModel>();

            // A singleton, so the instance started in OnStartup is the one every consumer sees.
            services.AddSingleton<ISyncServer, SyncHttpServer>();
            services.AddTransient<IOceanNextConnectionClient, OceanNextHttpClient>();
            services.AddSingleton<IOceanNextCommunicationHandler, OceanNextCommunicationBase64Handler>();
            services.AddSingleton<LogService>();
            services.AddSingleton<IAuthService, AuthService>();

            services.AddTransient<ISyncEngine, AdvancedSyncEngine>();
            services.AddTransient<IHttpService, HttpService>();

            services.AddSingleton<RestartAppService>();
            services.AddSingleton<SyncOrchestration>();
            services.AddTransient<IMyBoxService, MyBoxService>();
            services.AddTransient<SyncQueueCleaner>();
            services.AddTransient<ITelemetricSyncer, TelemetricSyncer>();
            services.AddTransient<IStorage, LocalStorage>();
            
            // Transient jobs give each resolution a fresh instance with no state carried between
            // runs.
            services.AddTransient<NewsSyncJob>();
            services.AddTransient<MessagesSyncJob>();
            services.AddTransient<CloudSyncNotificationJob>();
            services.AddTransient<WaveformsSyncJob>();
            services.AddTransient<PullAllSyncJob>();
            services.AddTransient<PushAllSyncJob>();
            services.AddTransient<TelemetricsDataSyncJob>();
            

            services.AddSingleton<EventService>();
            services.AddSingleton<MutexService>();
            services.AddTransient<OceanCommandFactory>();
            services.AddTransient<EventCommandFactory>();
            services.AddTransient<SyncCommandFactory>();

            services.AddSingleton<OceanQueueItemFactory>();

            services.AddTransient<CommandRequest>();

            services.AddTransient<CommandAck>();

            // Commands are transient, so each incoming request gets its own instance.
            services.AddTransient<LoginCommand>();
            services.AddTransient<LogoutCommand>();
            services.AddTransient<EchoCommand>();
            services.AddTransient<GetNewsCommand>();
            services.AddTransient<GetMessagesCommand>();
            services.AddTransient<GetCloudSyncNotificationsCommand>();
            services.AddTransient<MeterInfoCommand>();
            services.AddTransient<ExposureLogsCommand>();
            services.AddTransient<GuiDevicesCommand>();
            services.AddTransient<SupportFilesCommand>();
            services.AddTransient<EnableDebugCommand>();
            services.AddTransient<OpenDebugCommand>();
            services.AddTransient<GetCloudSyncInfoCommand>();

            services.AddTransient<SetSettingsCommand>();
            services.AddTransient<GetSettingsCommand>();
            services.AddTransient<MyBoxPullAllCommand>();
            services.AddTransient<MyBoxPushAllCommand>();
            services.AddTransient<MyBoxShareEntityCommand>();
            services.AddTransient<MyBoxDeviceActivationCommand>();
            services.AddTransient<MyBoxDeviceActivationStatusCommand>();
            services.AddTransient<MyBoxRestartCommand>();
            services.AddTransient<TrustUserCommand>();
            services.AddTransient<LoginPasswordCommand>();

            services.AddTransient<ReadMessageCommand>();
            services.AddTransient<DeleteMessageCommand>();
            services.AddTransient<CreateFreeTrialCommand>();

            services.AddTransient<OceanSyncControllerV1>();
            services.AddTransient<CommandHandler>();
            services.AddTransient<ExposureOceanNextDbManager>();
            services.AddTransient<IEntityStorage, OceanNextEntityStorage>();

            // Mapping rules come from SectionMapperProfile only.
            services.AddAutoMapper(config => { config.AddProfile(new SectionMapperProfile()); });

        }


        private void OnStartup(object sender, StartupEventArgs s)
        {
            // A second instance shuts down in the constructor without a service provider.
            if (_serviceProvider == null) return;

            // The program's own databases are created or brought up to date before the command
            // server and the sync loop use them.
            using (var syncDbContext = _serviceProvider.GetService<ICustomDbContextFactory<SyncDbContext>>().CreateDbContext())
                syncDbContext.Database.Migrate();
            // Migrate applies pending migrations, creating the database file if it does not exist;
            // the OceanNext database is not migrated here.
            using (var queueDbContext = _serviceProvider.GetService<ICustomDbContextFactory<OceanNextQueueDbContext>>().CreateDbContext())
                queueDbContext.Database.Migrate();

            var window = _serviceProvider.GetService<MainWindow>();
            var context = _serviceProvider.GetService<MainViewModel>();
        
            window.DataContext = context;

            // Creates the Win32 window handle without showing the window, so it exists while the
            // window stays hidden.
            var windowHandle = new WindowInteropHelper(window).EnsureHandle();
        
            window.Hide();
            
            // Bound to its view model here but not shown.
            var debugWindow = _serviceProvider.GetService<DebugWindow>();
            var debugContext = _serviceProvider.GetService<DebugViewModel>();
        
            debugWindow.DataContext = debugContext;
            
            // Initialize tray icon
            _traybarIcon = (TaskbarIcon)FindResource("TrayIcon");
            
            // Resolved after the tray resource is found; FindResource throws if the XAML defines
            // no resource with that key.
            var traybarContext = _serviceProvider.GetService<TaskbarViewModel>();
            
            _traybarIcon.DataContext = traybarContext;
            // H.NotifyIcon creates an icon declared as a resource only on request; false keeps
            // the process out of Windows Efficiency Mode.
            _traybarIcon.ForceCreate(false);
            
            _cancelToken = _serviceProvider.GetService<CancellationTokenSource>();
            
            // The token is passed both to the server loop and to StartNew, so a start that is
            // already cancelled never runs the loop; the task is kept so exit can wait on it.
            _httpServerThread = Task.Factory.StartNew(() => _serviceProvider.GetService<ISyncServer>().InitConnection(_cancelToken.Token), _cancelToken.Token);

            var sync = _serviceProvider.GetService<SyncOrchestration>();
            // Null-conditional calls skip both loops if the orchestration cannot be resolved.
            sync?.StartSync();
            sync?.StartCleaning();
            // Resolving it here creates the singleton at startup instead of on first use.
            var eventService = _serviceProvider.GetService<EventService>();
            
            // MainModule can be null, giving a null file name; the quotes keep a path with spaces
            // as a single value.
            string exeFileName = Process.GetCurrentProcess().MainModule?.FileName;
            string exePath = $"\"{exeFileName}\"";
            string exeVersion = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
            // Records this executable's path and version in the OceanSync registry key.
            RegistryHelper.WriteStringToOceanSyncRegistry("ExePath", exePath);
            RegistryHelper.WriteStringToOceanSyncRegistry("ExeVersion", exeVersion);
            

        }

        /// <summary>
        /// Closes the mutex handle; the null check makes repeated calls harmless.
        /// </summary>
        public void ReleaseMutex()
        {
            if (_mutex == null) return;
            
            _mutex.Dispose();
            _mutex = null;
        }

        /// <summary>
        /// Cancels first so the server loop can return, disposes the tray icon so it leaves the
        /// notification area, then blocks until the server task finishes.
        /// </summary>
        public void CancelServicesAndWaitThreads()
        {
            _cancelToken?.Cancel();
            _traybarIcon?.Icon?.Dispose();
            _traybarIcon?.Dispose();
            
            // Blocks for as long as the server loop takes to observe cancellation.
            _httpServerThread?.Wait();
        }
        
        
        /// <summary>
        /// Handles the application's exit event; the null-conditional calls inside also cover a
        /// second instance that shut down without starting anything.
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            
            CancelServicesAndWaitThreads();
        }
        
        
    }
}
