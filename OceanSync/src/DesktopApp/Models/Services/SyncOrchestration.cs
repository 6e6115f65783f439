/*
 * Runs the background sync loop and the cleanup loop, and turns power, network, sign-in and
 * sync-engine events into status text and notifications. The constructor resolves its
 * collaborators from the service provider, subscribes to those events and sets the energy-saver
 * and metered-network pause flags once before any event fires. StartSync then starts a loop that
 * pushes queued items through an ISyncEngine resolved on each pass and, at most about once per
 * period, runs the sync jobs in list order. Three flags (energy saver, metered network and
 * PauseSync) each stop syncing on their own, and a replaceable sleep token lets SyncNow or an
 * incoming queue item cut the wait short. Both loops end when the shared CancellationTokenSource
 * from the provider is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OceanSync.Core;
using OceanSync.Core.Enums;
using Windows.Networking.Connectivity;
using Windows.System.Power;
using OceanSync.Core.Model;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.EventArguments;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.SyncJobs;
using OceanSync.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.Services
{
    public class SyncOrchestration
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<SyncOrchestration> _logger;
        private readonly INotificationService _notificationService;
        private readonly IAuthService _authService;
        private readonly ISyncServer _syncServer;
        private readonly CancellationToken _cancellationToken;
        /// <summary>
        /// Token for the current wait between sync passes. Cancelling it ends that wait early, and
        /// the loop then swaps in a new source.
        /// </summary>
        private CancellationTokenSource _syncSleepCancellationTokenSource;
        private readonly SyncQueueCleaner _syncQueueCleaner;
        private readonly InternalCommandCreator _internalCommandCreator;

        /// <summary>
        /// RunSyncJobs walks this list in insertion order, so the order of the Add calls in the
        /// constructor is the order the jobs run on each cycle.
        /// </summary>
        private List<ISyncJob> _syncJobs = new();
        /// <summary>
        /// Value is in milliseconds and serves both as the sleep between passes and as the minimum
        /// gap before the jobs run again: 180000 ms is three minutes.
        /// </summary>
        private readonly int _syncPeriod = 180000;
        private readonly ITelemetricSyncer _telemetricSyncer;
        private readonly IConfiguration _configuration;
        private bool _pauseEnergySaver;
        private bool _pauseMeteredNetwork;
        /// <summary>
        /// Set only by PauseSync and cleared only by ResumeSync. Unlike the other two pause flags,
        /// no notification goes with it.
        /// </summary>
        private bool _pauseOrdered = false;
        private NotificationItem _signInInfo;
        private NotificationItem _cloudAlertInfo;
        private NotificationItem _pauseEnergySaveModeInfo;
        private NotificationItem _pauseMeteredNetworkInfo;
        private readonly IMyBoxService _myBoxService;
        /// <summary>
        /// Passed to Task.Delay as milliseconds. A missing config key reads as 0, and Task.Delay(0)
        /// returns at once.
        /// </summary>
        private readonly int _cleanupPeriod;
        private readonly int _daysAgeCleanLimit;
        private readonly int _telemetricsDataDaysAgeLimit;
        private readonly int _telemetricsDataRowsCountLimit;

        public SyncOrchestration(IServiceProvider serviceProvider, IConfiguration configuration)
        {
            _serviceProvider = serviceProvider;
            _configuration = configuration;
            _logger = serviceProvider.GetService<ILogger<SyncOrchestration>>();
            _notificationService = serviceProvider.GetService<INotificationService>();
            _authService = serviceProvider.GetService<IAuthService>();
            _syncServer = serviceProvider.GetService<ISyncServer>();
            // If no CancellationTokenSource is registered, reading Token throws a
            // NullReferenceException here. Cancelling that source ends both the sync loop and the
            // cleanup loop.
            _cancellationToken = serviceProvider.GetService<CancellationTokenSource>()!.Token;
            _syncQueueCleaner = serviceProvider.GetService<SyncQueueCleaner>();
            _internalCommandCreator = serviceProvider.GetService<InternalCommandCreator>();
            _telemetricSyncer = serviceProvider.GetService<ITelemetricSyncer>();
            _myBoxService = serviceProvider.GetService<IMyBoxService>();
            _cleanupPeriod = _configuration.GetSection("Completed").GetValue<int>("CompletedQueueCleanupPeriod");
            _daysAgeCleanLimit = _configuration.GetSection("Completed").GetValue<int>("CompletedDaysAgeLimit");
            
            _telemetricsDataDaysAgeLimit = _configuration.GetSection("Telemetry").GetValue<int>("TelemetricsDataDaysAgeLimit");
            _telemetricsDataRowsCountLimit = _configuration.GetSection("Telemetry").GetValue<int>("TelemetricsDataRowsCountLimit");
            
            _syncServer.QueueItemAdded += SyncServerOnQueueItemAdded;
            _authService.UserSignedIn += AuthServiceOnUserSignedIn;
            _authService.UserSignedOut += AuthServiceOnUserSignedOut;

            _notificationService.MessageSent += NotificationServiceOnMessageSent;
            
            // Sets both pause flags from the current state right away, because the change events
            // only fire on later changes.
            PauseSyncIfMetered();
            EnergySaverStatusChanged();
            NetworkInformation.NetworkStatusChanged += s => { PauseSyncIfMetered(); };
            PowerManager.EnergySaverStatusChanged += PowerManager_EnergySaverStatusChanged;
            _syncJobs.Add(serviceProvider.GetService<NewsSyncJob>());
            _syncJobs.Add(serviceProvider.GetService<MessagesSyncJob>());
            _syncJobs.Add(serviceProvider.GetService<WaveformsSyncJob>());
            _syncJobs.Add(serviceProvider.GetService<CloudSyncNotificationJob>());
            _syncJobs.Add(serviceProvider.GetService<PullAllSyncJob>());
            _syncJobs.Add(serviceProvider.GetService<PushAllSyncJob>());
            _syncJobs.Add(serviceProvider.GetService<TelemetricsDataSyncJob>());
        }

        private void AuthServiceOnUserSignedOut(object sender, EventArgs e)
        {
            NotifyUserIsNotLoggedIn();
        }
        
       
        /// <summary>
        /// Undoes NotifyUserIsNotLoggedIn: it removes the sign-in prompt if one was shown and sends
        /// DisableSignIn in place of the EnableSignIn that method sent.
        /// </summary>
        private void AuthServiceOnUserSignedIn(object sender, EventArgs args)
        {
            if (_signInInfo != null)
                _notificationService.RemoveNotification(_signInInfo);
            _notificationService.SendMessage(NotificationActionMessage.DisableSignIn);
        }

        private void EnergySaverStatusChanged()
        {
            // Pauses only when both conditions hold: Windows reports Energy Saver on, and the
            // registry value PauseForBatterySaverMode is above 0. If either is false, syncing
            // resumes and any pause notification is dropped.
            if (PowerManager.EnergySaverStatus == EnergySaverStatus.On && RegistryHelper
                    .ReadIntFromOceanSyncRegistry("PauseForBatterySaverMode") > 0)
            {
                _pauseEnergySaver = true;
                _pauseEnergySaveModeInfo = _notificationService.AddNotification("Ocean Sync is paused!",
                    "Ocean Sync is currently paused because the computer is in Energy Saver Mode.",
                    Icons.pause_circle, null, true, true, false);
            }
            else
            {
                _pauseEnergySaver = false;
                if (_pauseEnergySaveModeInfo != null)
                    _notificationService.RemoveNotification(_pauseEnergySaveModeInfo);
            }
        }

        private void PowerManager_EnergySaverStatusChanged(object sender, object e)
        {
            EnergySaverStatusChanged();
        }

        /// <summary>
        /// Settings changes broadcast on the message hub rerun the checks, so a toggled registry
        /// value takes effect without waiting for a power or network event.
        /// </summary>
        private void NotificationServiceOnMessageSent(object sender, MessageHubEventArgs args)
        {
            switch (args.ActionMessage)
            {
                case NotificationActionMessage.PauseForMeteredNetworkChanged:
                    PauseSyncIfMetered();
                    break;
                case NotificationActionMessage.PauseForBatterySaverModeChanged:
                    EnergySaverStatusChanged();
                    break;
            }
        }

        private void PauseSyncIfMetered()
        {
            // Works like the energy-saver check. The pause needs both a metered connection and
            // PauseForMeteredNetwork above 0.
            if (NetworkHelper.IsMetered() && RegistryHelper.ReadIntFromOceanSyncRegistry(
                    "PauseForMeteredNetwork") > 0)
            {
                _pauseMeteredNetwork = true;
                _pauseMeteredNetworkInfo = _notificationService.AddNotification("Ocean Sync is paused!",
                    "Ocean Sync is currently paused because the computer is on a Metered Network.",
                    Icons.pause_circle, null, true, true, false);
            }
            else
            {
                _pauseMeteredNetwork = false;
                if (_pauseMeteredNetworkInfo != null)
                    _notificationService.RemoveNotification(_pauseMeteredNetworkInfo);
            }
        }

        /// <summary>
        /// Because the method is async void, the caller gets no task and gets control back at the
        /// first await. Telemetry is flushed and a silent sign-in is tried before the loop starts.
        /// A sign-in that throws counts as not signed in.
        /// </summary>
        public async void StartSync()
        {
            await _telemetricSyncer.SyncAllTelemetrics();
            var loggedIn = false;
            try
            {
               loggedIn = await _authService.SilentSignIn(true);
            }
            catch (Exception e)
            {
                _logger.LogInformation(e,"Silent Login Failed");
            }
           
            if (!loggedIn)
                NotifyUserIsNotLoggedIn();
            
            // The loop runs on its own task, which is never awaited, so StartSync finishes once
            // the loop is queued.
            Task.Factory.StartNew(async () =>
            {
                // The stopwatch starts before the first pass, so that pass runs no jobs (elapsed
                // is near 0). After a full 180000 ms sleep, the next pass finds elapsed above
                // 180000 and runs them. If SyncNow wakes the loop at 60 s, DoSync still runs, but
                // elapsed is only about 60000, so the jobs wait for a later pass.
                var syncStopWatch = Stopwatch.StartNew();

                _syncSleepCancellationTokenSource = new CancellationTokenSource();
                while (!_cancellationToken.IsCancellationRequested)
                {
                    // While any pause flag is set, the loop still sleeps and rechecks every
                    // period, but neither DoSync nor the jobs run.
                    if (!_pauseEnergySaver && !_pauseMeteredNetwork && !_pauseOrdered)
                    {
                        await DoSync();
                        
                        if (syncStopWatch.ElapsedMilliseconds > _syncPeriod)
                        {
                            await RunSyncJobs();
                            syncStopWatch.Restart();
                        }
                    }

                    try
                    {
                        // Cancelling the sleep token throws TaskCanceledException, which the empty
                        // catch swallows, so the loop goes straight to the next pass. A cancel
                        // that lands while DoSync is running leaves this token already cancelled,
                        // so this delay ends at once.
                        await Task.Delay(_syncPeriod, _syncSleepCancellationTokenSource.Token);
                    }
                    catch
                    {
                        // ignored
                    }
                    finally
                    {
                        // A fresh source is needed every time. An already cancelled token would
                        // end each later delay at once, and passes would run back to back.
                        _syncSleepCancellationTokenSource = new CancellationTokenSource();
                    }
                }
            });
        }

        public void SyncNow()
        {
            // This only ends the current sleep. Before StartSync creates the first source the
            // field is null, and the call does nothing.
            _syncSleepCancellationTokenSource?.Cancel();
        }

        private async Task RunSyncJobs()
        {
            // A failing job is logged and the next job still runs.
            foreach (var syncJob in _syncJobs)
            {
                try
                {
                    // Each job gets its own id. The id is passed to the job and pushed into the
                    // log context, so that job's log lines can be grouped.
                    var correlationId = Guid.NewGuid().ToString();
                    // The pushed properties are disposed at the end of this block, so they leave
                    // the log context when the job ends.
                    using var commandProperty = Serilog.Context.LogContext.PushProperty("Command", syncJob.GetType().Name);
                    using var correlationIdProperty = Serilog.Context.LogContext.PushProperty("CorrelationId", correlationId);
                    await syncJob.DoSyncJob(correlationId);
                }
                catch (Exception e)
                {
                    _logger.LogInformation(e, "Could not finish sync job");
                }
            }
        }

        public void StartCleaning()
        {
            // Each round runs CleanCompletedItemsAfterDays and then CleanTelemetricsData. If the
            // first throws, the second is skipped for that round and the error is logged. The wait
            // uses the app-wide token, so cancellation ends it and the while check then stops the
            // loop.
            Task.Run(async () =>
            {
                while (!_cancellationToken.IsCancellationRequested)
                {
                    try
                    {

                        await  _syncQueueCleaner.CleanCompletedItemsAfterDays(_daysAgeCleanLimit);
                        await _syncQueueCleaner.CleanTelemetricsData(_telemetricsDataDaysAgeLimit, _telemetricsDataRowsCountLimit);
                    }
                    catch (Exception e)
                    {
                        _logger.LogWarning(e, "Could not run cleanup");
                    }
                    try
                    {
                        await Task.Delay(_cleanupPeriod, _cancellationToken);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            });
        }

        public void PauseSync()
        {
            // Takes effect at the next pass check; a pass that is already running is not stopped.
            _pauseOrdered = true;
        }

        public void ResumeSync()
        {
            _pauseOrdered = false;
        }

        private async void SyncServerOnQueueItemAdded(object sender, QueueItemEventArgs args)
        {
            // A null item or any set pause flag leaves the loop sleeping. Otherwise the sleep is
            // cut short, so the new item syncs without waiting out the period.
            if (args?.QueueItem == null || _pauseEnergySaver || _pauseMeteredNetwork || _pauseOrdered) return;
           
            _syncSleepCancellationTokenSource?.Cancel();
        }
        
        private async Task DoSync()
        {
            try
            {
                // The engine is resolved from the provider on each pass. Its events are wired to
                // the status handlers below before SyncQueueItems runs, so that pass's progress
                // updates the status.
                var engine = _serviceProvider.GetService<ISyncEngine>();
                engine.NotLoggedInNotification += SyncEngineNotLoggedInNotification;
                engine.SyncStarted += SyncEngineOnSyncStarted;
                engine.SyncFailed += SyncEngineOnSyncFailed;
                engine.SyncCompleted += SyncEngineOnSyncCompleted;
                
                await engine.SyncQueueItems();
            }
            catch (Exception e)
            {
                _logger.LogInformation(e, "Could not finish sync jobs");
            }
        }

        private void NotifyUserIsNotLoggedIn()
        {
            // Does nothing unless the registry value ConnectedToNext is above 0. When it is, the
            // status text, a clickable notification that calls SignIn, and EnableSignIn all go out
            // together.
            if (RegistryHelper
                    .ReadIntFromOceanSyncRegistry("ConnectedToNext") <= 0) return;

            _notificationService.SetStatus("Please login!", Icons.cloud_alert);


            // The notification is kept in _signInInfo so that AuthServiceOnUserSignedIn can remove
            // it after a sign-in.
            _signInInfo = _notificationService.AddNotification("User is not signed in!", "Click here to sign in",
                Icons.cloud_alert, () => { SignIn(); },
                RegistryHelper.ReadIntFromOceanSyncRegistry("NotifyIfNotLoggedInToPrime") > 0,
                RegistryHelper.ReadIntFromOceanSyncRegistry("NotifyIfNotLoggedInToPrime") > 0,
                false);

            _notificationService.SendMessage(NotificationActionMessage.EnableSignIn);
        }

        private void SyncEngineOnSyncCompleted(object sender, EventArgs e)
        {            
            _notificationService.SetStatus("Ocean Sync is up to date!", Icons.cloud_check);
            // Clears the alert added by SyncEngineOnSyncFailed once a later pass succeeds.
            if (_cloudAlertInfo != null)
                _notificationService.RemoveNotification(_cloudAlertInfo);
        }

        private void SyncEngineOnSyncFailed(object sender, EventArgs e)
        {
            _notificationService.SetStatus("Ocean Sync failed!", Icons.cloud_alert);
            // Stored in _cloudAlertInfo so that a later successful pass can remove it.
            _cloudAlertInfo = _notificationService.AddNotification("Can't access Ocean Cloud",
                "Ocean Sync will automatically resume syncing when Ocean Cloud can be accessed.", Icons.cloud_alert, null, true, false, false);
        }

        private void SyncEngineOnSyncStarted(object sender, OceanSyncStartEventArgs e)
        {
            _notificationService.SetStatus(e.Message, Icons.cloud_sync);
        }

        private void SyncEngineNotLoggedInNotification(object sender, EventArgs e)
        {
            NotifyUserIsNotLoggedIn();
        }

        public void SignIn()
        {
            // Blocks the calling thread until the sign-in command's task completes.
            _internalCommandCreator.SignIn().Wait();
        }

        
        public void SignOut()
        {
             _internalCommandCreator.SignOut().Wait();
        }
    }
}
