/*
 * Works through a database-backed command queue. It runs each command whose required capabilities
 * are available and moves the results from QueueItem to ResponseItem to CompletedItem. Each run
 * first prunes duplicate polling commands and measures capabilities once. It then loads every
 * queued row into a priority queue and, on each pass, picks up rows inserted since the last pass.
 * A successful command becomes an OK response row that is pushed to the connection client at once
 * and again in a final flush. Failures either increase a per-item retry counter or, past the count
 * or age limit, become failed response rows. Every helper opens its own context from the factory,
 * so the main loop detaches tracked entities after each failure path.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Serilog.Context;
using OceanSync.Core.Data;
using OceanSync.Core.Data.DbContextFactory;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;
using OceanSync.Core.Model;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models.EventArguments;
using OceanSync.DesktopApp.Models.Factories;
using OceanSync.DesktopApp.Models.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using OceanSync.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.Services
{
    /// <summary>
    /// Capability flags and the priority queue live on the instance. Both are replaced at the start
    /// of every SyncQueueItems call, so one run's state does not carry into the next.
    /// </summary>
    public class AdvancedSyncEngine : ISyncEngine
    {
        private readonly ILogger<AdvancedSyncEngine> _logger;
        private readonly CommandParser _commandParser;
        private readonly SyncCommandFactory _syncCommandFactory;
        private readonly IHttpService _httpService;
        private readonly IAuthService _authService;
        private readonly INotificationService _notificationService;
        private readonly IOceanNextConnectionClient _oceanNextConnectionClient;

        /// <summary>
        /// Number of recorded failures after which CommandFailed gives up on an item. With 3 and a
        /// counter starting at 0, the first three failures only raise the counter to 1, 2 and 3,
        /// and the fourth failure becomes a failed response. A missing config key reads as 0, and
        /// then the first failure gives up at once.
        /// </summary>
        private readonly int _retryFailedCounter;
        /// <summary>
        /// Age limit in days, measured from FirstFailed. While FirstFailed is null the subtraction
        /// yields null and the comparison is false, so age only counts once a failure has been
        /// recorded.
        /// </summary>
        private readonly int _failedDays;
        /// <summary>
        /// Filled per run by GetAvailableCapabilities with four keys. It is read with the indexer
        /// in SyncQueueItems, so a required capability must be one of those keys.
        /// </summary>
        private Dictionary<Capability, bool> _availableCapabilities;
        /// <summary>
        /// Captured from the injected source at construction and used only to wait on the blocking
        /// failed-response call in GetQueueItemAsCommand.
        /// </summary>
        private CancellationToken _cancellationToken;
        /// <summary>
        /// Ordering comes entirely from OceanQueueItemComparer, and Dequeue returns items in that
        /// order.
        /// </summary>
        private ConcurrentPriorityQueue<OceanQueueItem> _orderedQueueItems;
        private readonly ICustomDbContextFactory<SyncDbContext> _syncDbContextFactory;

        public event EventHandler NotLoggedInNotification;
        public event EventHandler SyncPaused;
        public event EventHandler SyncFailed;
        public event EventHandler SyncCompleted;
        /// <summary>
        /// Raised once at the start of a run and again on every loop pass with the count of items
        /// still queued in memory.
        /// </summary>
        public event SyncStartHandler SyncStarted;

        public event SyncAlertHandler SyncAlert;

        /// <summary>
        /// Retry limits are read from configuration once here. A later config change has no effect
        /// on an existing instance.
        /// </summary>
        public AdvancedSyncEngine(
            ILogger<AdvancedSyncEngine> logger,
            CommandParser commandParser,
            SyncCommandFactory syncCommandFactory,
            IHttpService httpService,
            IAuthService authService,
            INotificationService notificationService,
            IConfiguration config,
            IOceanNextConnectionClient oceanNextConnectionClient,
            CancellationTokenSource cancellationTokenSource,
            ICustomDbContextFactory<SyncDbContext> syncDbContextFactory)
        {
            _cancellationToken = cancellationTokenSource.Token;
            _logger = logger;
            _commandParser = commandParser;
            _syncCommandFactory = syncCommandFactory;
            _httpService = httpService;
            _authService = authService;
            _notificationService = notificationService;
            _oceanNextConnectionClient = oceanNextConnectionClient;
            _retryFailedCounter = config.GetValue<int>("RetryFailedCounter");
            _failedDays = config.GetValue<int>("FailedDays");
            _orderedQueueItems = new ConcurrentPriorityQueue<OceanQueueItem>(new OceanQueueItemComparer());
            _syncDbContextFactory = syncDbContextFactory;
        }

        /// <summary>
        /// Processes every queued row that was present at start or added during the run. It returns
        /// only after the in-memory queue is empty and the final response flush has been attempted.
        /// </summary>
        public async Task SyncQueueItems()
        {
            OnSyncStarted($"Syncing...");
            // Pruning happens before the rows are loaded, so deleted duplicates never enter the
            // in-memory queue.
            RemoveQueueDuplicates();

            // Measured once per run. Failure handlers below only switch flags to false, so a
            // capability lost mid-run stays lost until the next call.
            _availableCapabilities = await GetAvailableCapabilities();

            _orderedQueueItems = new ConcurrentPriorityQueue<OceanQueueItem>(new OceanQueueItemComparer());

            // This single context tracks the loaded queue rows for the whole loop, and the success
            // path removes rows through it.
            using var context = _syncDbContextFactory.CreateDbContext();

            var queueItems = context.QueueItem.ToList();
            _orderedQueueItems.EnqueueRange(queueItems);

            // -1 means the high-water mark of seen ids has not been set yet.
            int lastQueueItemAddedId = -1;

            while (_orderedQueueItems.Any())
            {
                OnSyncStarted($"Syncing... {_orderedQueueItems.Count} items left.");

                if (lastQueueItemAddedId == -1)
                {
                    // Set from the initial load on the first pass. Loaded ids 4, 7 and 9 give a
                    // mark of 9.
                    lastQueueItemAddedId = queueItems.OrderByDescending(x => x.Id).FirstOrDefault()!.Id;
                }

                // Check for newly added queue items
                var newQueueItems = context.QueueItem.Where(x => x.Id > lastQueueItemAddedId).ToList();

                // Rows inserted during the run with an id above the mark are merged in, and the
                // mark moves to their highest id. If rows 10 and 12 arrive, the mark becomes 12,
                // so neither is enqueued twice.
                if (newQueueItems.Any())
                {
                    _orderedQueueItems.EnqueueRange(newQueueItems);
                    lastQueueItemAddedId = newQueueItems.OrderByDescending(x => x.Id).FirstOrDefault()!.Id;
                }

                var queueItem = _orderedQueueItems.Dequeue();

                // Both properties tag every log entry written while this item is handled and are
                // popped when the iteration ends.
                using var correlationIdProperty = LogContext.PushProperty("CorrelationId", queueItem.CommandId);
                using var commandProperty = LogContext.PushProperty("Command", queueItem.Command);

                if (queueItem == null)
                {
                    // Queue empty
                    break;
                }

                // Parsing a not-implemented command already writes a failed response and removes
                // the row inside GetQueueItemAsCommand.
                var command = GetQueueItemAsCommand(queueItem);

                // A parse failure returns null and only this item is skipped. A failure other than
                // CommandNotImplementedException leaves the item in the queue.
                if (command == null)
                {
                    // incorrect queue data. Do not know how to unserialize. Prob for another version, or incorrect db data.
                    context.ChangeTracker.Clear();
                    continue;
                }

                _logger.LogDebug(
                    "SyncEngine(Sync Command): {Command} (Prio: {CommandPrio}) : {CommandId}",
                    command.Command, command.QueuePriority, command.CommandId);

                // Commands with no required capabilities pass. A skipped item stays in the
                // database untouched and is not re-enqueued this run, because only ids above the
                // mark are added again, so it waits for the next run.
                if (command.RequiredCapabilities.All(r => _availableCapabilities[r]))
                {
                    try
                    {
                        var returnJson = await command.Execute();
                        // Internal commands produce no response row. Once executed they are simply
                        // deleted from the queue.
                        if (queueItem.InternalCommand)
                        {
                            context.QueueItem.Remove(queueItem);
                            await context.SaveChangesAsync();
                            continue;
                        }

                        // The OK response keeps both the command's returned JSON and the original
                        // request data, so the receiver can match the result to the request.
                        var responseItem = new OceanResponseItem()
                        {
                            Command = command.Command,
                            CommandId = command.CommandId,
                            SyncedAt = DateTime.UtcNow,
                            QueueDateTime = command.DateTime,
                            CommandResponseData = returnJson,
                            CommandRequestDto = queueItem.Data,
                            ReturnCode = CommandResponseStatus.OK.ToString(),
                            ReturnText = string.Empty,
                            InternalCommand = queueItem.InternalCommand,
                        };

                        // The response row is saved before the queue row is removed. If the second
                        // save fails, both rows exist and the result is not lost.
                        await context.ResponseItem.AddAsync(responseItem);
                        await context.SaveChangesAsync();

                        context.QueueItem.Remove(queueItem);
                        await context.SaveChangesAsync();

                        _logger.LogDebug(
                            "SyncEngine(Sync Command) SUCCESS: {Command}",
                            command.Command);

                        // Only this new response is sent here. If nothing is listening, the row
                        // stays in ResponseItem for the flush at the end or a later run.
                        await SendResponsesToOceanNext(responseItem.Id);
                    }
                    catch (AuthenticationCancelledException)
                    {
                        // The queue row is looked up again in this context by CommandId instead of
                        // passing the dequeued instance.
                        await SendFailedResponse(context.QueueItem.FirstOrDefault(x => x.CommandId == command.CommandId), command, "User Cancelled Login", null,
                            returnCode: CommandResponseStatus.CANCELLED.ToString());
                    }
                    catch (LoginNoInternetException)
                    {
                        await SendFailedResponse(queueItem, command, "No internet connection", null,
                            returnCode: CommandResponseStatus.NO_INTERNET.ToString());
                    }
                    catch (NotLoggedInToCloudWithOceanNextUserException)
                    {
                        // The item stays queued with no response and no failure count. Later
                        // commands that need Authorized are skipped for the rest of this run.
                        _availableCapabilities[Capability.Authorized] = false;
                        OnNotLoggedInNotification();
                    }
                    catch (HttpRequestException ex)
                    {
                        // What happens to the item depends on the HTTP status; see
                        // HandleHttpRequestException.
                        await HandleHttpRequestException(ex, queueItem, command);
                    }
                    catch (OceanSyncMismatchOceanNext)
                    {
                        await SendFailedResponse(queueItem, command, "OceanSync version mismatch OceanNext version", null,
                            returnCode: CommandResponseStatus.OCEANSYNC_MISMATCH_OCEANNEXT.ToString());
                    }
                    catch (Exception ex)
                    {
                        // Unclassified failures go through retry counting rather than giving up
                        // immediately.
                        _logger.LogWarning(ex, "Executing command failed");
                        await CommandFailed(queueItem, command, ex.Message, ex.StackTrace);
                    }

                    // SendFailedResponse and CommandFailed change or delete the item in their own
                    // contexts. Clearing the tracker detaches whatever this run's context still
                    // tracks for it, so the next SaveChangesAsync does not update a stale row.
                    context.ChangeTracker.Clear();
                }
            }

            // The final flush sends every remaining response row, including ones whose earlier
            // send failed in this or previous runs.
            await SendResponsesToOceanNext();

            OnSyncCompleted();
        }

        /// <summary>
        /// Keeps only the newest row, meaning the highest id, for each of GETMESSAGES, GETNEWS and
        /// SYNCHRONISE. With GETNEWS rows 3, 8 and 11, rows 3 and 8 are deleted. When a kind has no
        /// rows, its highest id is 0 and nothing of that kind matches.
        /// </summary>
        private void RemoveQueueDuplicates()
        {
            using var context = _syncDbContextFactory.CreateDbContext();
            var highestMessagesId = context.QueueItem.Where(x => x.Command == CommandType.GETMESSAGES.ToString()).OrderByDescending(x => x.Id).Select(x => x.Id).FirstOrDefault();
            var highestNewsId = context.QueueItem.Where(x => x.Command == CommandType.GETNEWS.ToString()).OrderByDescending(x => x.Id).Select(x => x.Id).FirstOrDefault();
            var highestSyncId = context.QueueItem.Where(x => x.Command == CommandType.SYNCHRONISE.ToString()).OrderByDescending(x => x.Id).Select(x => x.Id).FirstOrDefault();

            var stuffToDelete =
                context.QueueItem.Where(x =>
                    (x.Command == CommandType.GETMESSAGES.ToString() && x.Id != highestMessagesId)
                    || (x.Command == CommandType.GETNEWS.ToString() && x.Id != highestNewsId)
                    || (x.Command == CommandType.SYNCHRONISE.ToString() && x.Id != highestSyncId));

            context.QueueItem.RemoveRange(stuffToDelete);
            context.SaveChanges();
        }

        /// <summary>
        /// An id of -1 selects all response rows; any other value selects just that row. When
        /// IsOceanNextListening is false nothing is sent and the rows stay for a later attempt.
        /// </summary>
        private async Task SendResponsesToOceanNext(int id = -1)
        {
            using var context = _syncDbContextFactory.CreateDbContext();

            List<OceanResponseItem> items;
            if (id != -1)
            {
                items = context.ResponseItem.Where(r => r.Id == id).ToList();
            }
            else
            {
                items = context.ResponseItem.ToList();
            }

            if (items.Count > 0 &&
                _oceanNextConnectionClient.IsOceanNextListening())
            {
                foreach (var item in items)
                {
                    await SendResponse(item);
                }
            }
        }

        /// <summary>
        /// Moves one response row to CompletedItem inside a transaction, but only after the send
        /// succeeds.
        /// </summary>
        private async Task SendResponse(OceanResponseItem item)
        {
            using var context = _syncDbContextFactory.CreateDbContext();
            using var trans = context.Database.BeginTransaction();
            try
            {
                var commandResponseDto = _syncCommandFactory.CreateSyncResponseDto(item);

                // A failed send is logged and the item stays in ResponseItem, so a later
                // SendResponsesToOceanNext call sends it again.
                try
                {
                    // Both catch blocks return before anything is written, so the uncommitted
                    // transaction is disposed and the ResponseItem row is untouched. The SSL case
                    // is separated only to log at error level.
                    await _oceanNextConnectionClient.SendResponseItem(commandResponseDto, item.Command.ToString());
                }
                catch (HttpRequestException e)
                    when (e.InnerException is AuthenticationException {InnerException: Win32Exception})
                {
                    _logger.LogError(e, "SSL Specific error. Could not send response back to Ocean Next.");
                    return;
                }
                catch (Exception e)
                {
                    _logger.LogWarning(e, "Could not send response back to Ocean Next.");
                    return;
                }

                // The completed record stores the serialized DTO that was actually sent, not the
                // raw response row.
                await context.CompletedItem.AddAsync(new OceanCompletedItem()
                {
                    Command = item.Command,
                    CommandId = item.CommandId,
                    Completed = DateTime.UtcNow,
                    QueueDateTime = item.QueueDateTime,
                    CommandResponseDto = _commandParser.SerializeJsonString(commandResponseDto),
                });
                await context.SaveChangesAsync();

                // The item was loaded by another context. Remove attaches it here and marks it
                // deleted.
                context.ResponseItem.Remove(item);
                await context.SaveChangesAsync();

                await trans.CommitAsync();
            }
            catch (Exception ex)
            {
                // Rollback undoes the CompletedItem insert, so the response row remains and will
                // be sent again on a later flush even though this send already succeeded.
                await trans.RollbackAsync();
                _logger.LogWarning(ex, "Transaction failed while moving command from ResponseItem to CompletedItem");
            }
        }

        private async Task HandleHttpRequestException(HttpRequestException ex, OceanQueueItem cr,
            ISyncCommand sc)
        {
            // No status code means no HTTP response was received. The item is left queued with no
            // count change, and later commands needing Internet are skipped this run.
            if (ex.StatusCode == null)
            {
                _availableCapabilities[Capability.Internet] = false;
            }
            else if (ex.StatusCode == HttpStatusCode.Unauthorized)
            {
                // A 401 also blocks later Authorized commands this run, and this item gives up
                // with a failed response.
                _availableCapabilities[Capability.Authorized] = false;
                await SendFailedResponse(cr, sc, ex.Message, ex.StackTrace);
            }
            else if (ex.StatusCode == HttpStatusCode.Forbidden)
            {
                await SendFailedResponse(cr, sc, ex.Message, ex.StackTrace);
            }
            else if (ex.StatusCode == HttpStatusCode.NotFound)
            {
                // 404, 501 and any unlisted status go through retry counting. 403, 401 and 503
                // give up at once.
                await CommandFailed(cr, sc, ex.Message, ex.StackTrace);
            }
            else if (ex.StatusCode == HttpStatusCode.NotImplemented)
            {
                await CommandFailed(cr, sc, ex.Message, ex.StackTrace);
            }
            else if (ex.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                // A 503 marks the cloud unavailable for the rest of the run before failing this
                // item.
                _availableCapabilities[Capability.Cloud] = false;
                await SendFailedResponse(cr, sc, ex.Message, ex.StackTrace);
            }
            else
            {
                await CommandFailed(cr, sc, ex.Message, ex.StackTrace);
            }

            // Logged after handling, with the inner exception's message used as the log template.
            _logger.LogWarning(ex, ex.InnerException?.Message);
        }

        /// <summary>
        /// Gives up when the counter has reached the limit or the first failure is at least
        /// _failedDays old. With a limit of 2 days and FirstFailed 3 days ago, a counter of 1
        /// already gives up.
        /// </summary>
        private async Task CommandFailed(OceanQueueItem queueItem, ISyncCommand command, string lastErrorMessage, string lastExceptionStack)
        {
            using var context = _syncDbContextFactory.CreateDbContext();

            // Attaching the detached instance lets the counter and date changes below be saved as
            // an update through this context.
            context.Attach(queueItem);

            if (queueItem.FailedCounter >= _retryFailedCounter ||
                (DateTime.UtcNow - queueItem.FirstFailed)?.TotalDays >= _failedDays)
            {
                await SendFailedResponse(queueItem, command, lastErrorMessage, lastExceptionStack);
            }
            else
            {
                // FirstFailed is set only on the first recorded failure, so the age check keeps
                // measuring from that moment.
                queueItem.FirstFailed = queueItem.FirstFailed ?? DateTime.UtcNow;
                queueItem.FailedCounter++;
                await context.SaveChangesAsync();
            }

            _logger.LogDebug(
                "SyncEngine(Sync Command) FAILED: {Command}",
                command?.Command ?? CommandType.OCEANRESPONSEDATA);
        }

        private async Task<Dictionary<Capability, bool>> GetAvailableCapabilities()
        {
            // None is always true here. The other values are measured once per run
            // and lowered by failures during the run.
            return new Dictionary<Capability, bool>
            {
                { Capability.Internet, await _httpService.CheckInternetConnection() },
                { Capability.Cloud, await _httpService.CheckOceanCloudConnection() },
                { Capability.Authorized, _authService.IsLoggedIn() },
                { Capability.None, true }
            };
        }

        /// <summary>
        /// Returns null on any parse error. For a not-implemented command it first writes a failed
        /// response with a null command, blocking until that finishes or the token is cancelled.
        /// </summary>
        private ISyncCommand GetQueueItemAsCommand(OceanQueueItem queueItem)
        {
            ISyncCommand sc = null;
            try
            {
                sc = _commandParser.ParseJsonQueueItemData(queueItem);
            }
            catch (CommandNotImplementedException ex)
            {
                _logger.LogDebug(ex, ex.InnerException?.Message);
                SendFailedResponse(queueItem, null, ex.Message, ex.StackTrace).Wait(_cancellationToken);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.InnerException?.Message);
            }

            return sc;
        }

        /// <summary>
        /// Ends processing of an item. Internal commands are deleted. Other commands become a
        /// response row with the given code, FAIL by default, which is committed together with the
        /// queue removal and then sent.
        /// </summary>
        private async Task SendFailedResponse(OceanQueueItem queueItem, ISyncCommand command, string errorMessage,
            string exceptionStack, string returnCode = "FAIL")
        {
            using var context = _syncDbContextFactory.CreateDbContext();

            context.Attach(queueItem);
            // Record the first failure before giving up.
            if (queueItem.FailedCounter == 0 && _retryFailedCounter != 0)
            {
                // With counter 0 and limit 3, CommandFailed sets FirstFailed and raises the
                // counter to 1 on the same instance, so the return text below reports 1 failure.
                await CommandFailed(queueItem, command, errorMessage, exceptionStack);
            }

            // Prepare return severity message
            string returnText;
            // Internal commands get no response row. If the removal itself fails, it is only
            // logged and the row stays queued.
            if (queueItem.InternalCommand)
            {
                try
                {
                    // Internal command
                    context.QueueItem.Remove(queueItem);
                    await context.SaveChangesAsync();

                    _logger.LogWarning(
                        "SyncEngine(Sync Command) FAILED and removed from QueueItem: {Command}",
                        command?.Command ?? CommandType.OCEANRESPONSEDATA);

                    return;
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Could not remove item from QueueItem db");
                    return;
                }
            }

            returnText = BuildReturnText(queueItem, errorMessage, exceptionStack);

            // The response insert and the queue removal share one transaction, so either both
            // persist or neither does.
            using var trans = context.Database.BeginTransaction();
            try
            {
                var responseItem = new OceanResponseItem()
                {
                    Command = command?.Command ?? CommandType.OCEANRESPONSEDATA,
                    CommandId = queueItem.CommandId,
                    SyncedAt = DateTime.UtcNow,
                    QueueDateTime = queueItem.DateTime,
                    CommandResponseData = command == null ? "" : JsonConvert.SerializeObject(command.CommandResponseData),
                    CommandRequestDto = queueItem.Data,
                    ReturnCode = returnCode,
                    ReturnText = returnText,
                    InternalCommand = queueItem.InternalCommand,
                };

                await context.ResponseItem.AddAsync(responseItem);
                await context.SaveChangesAsync();

                context.QueueItem.Remove(queueItem);
                await context.SaveChangesAsync();

                await trans.CommitAsync();
                
                try
                {
                    // Sending happens after the commit, so a send failure never undoes the move to
                    // ResponseItem.
                    await SendResponsesToOceanNext(responseItem.Id);
                }
                catch (Exception ex)
                {
                    _logger.LogInformation(ex, "Could not send response to OceanNext");
                }
            }
            catch (Exception ex)
            {
                await trans.RollbackAsync();
                _logger.LogWarning(ex, "Transaction failed while moving command from QueueItem to ResponseItem");
            }

            _logger.LogDebug(
                "SyncEngine(Sync Command) FAILED and removed from QueueItem: {Command}",
                command?.Command ?? CommandType.OCEANRESPONSEDATA);
        }

        /// <summary>
        /// Produces lines like "SYNCHRONISE has failed 3 times.", then the first failure time, the
        /// error message and a blank line. An exception stack is added only when one is given. A
        /// null FirstFailed prints as empty text.
        /// </summary>
        private string BuildReturnText(OceanQueueItem queueItem, string errorMessage, string exceptionStack)
        {
            var returnText = new StringBuilder();
            returnText.AppendLine(
                $"{queueItem.Command} has failed {queueItem.FailedCounter} times.");
            returnText.AppendLine($"First time failed: {queueItem.FirstFailed}.");
            returnText.AppendLine($"Error Message");
            returnText.AppendLine(errorMessage);
            returnText.AppendLine();
            if (!string.IsNullOrEmpty(exceptionStack))
            {
                returnText.AppendLine($"Exception stack");
                returnText.AppendLine(exceptionStack);
            }

            return returnText.ToString();
        }

        /// <summary>
        /// Each raiser invokes through the null-conditional operator, so raising with no
        /// subscribers does nothing. They are virtual so subclasses can intercept.
        /// </summary>
        protected virtual void OnNotLoggedInNotification()
        {
            NotLoggedInNotification?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSyncStarted(string message)
        {
            SyncStarted?.Invoke(this, new OceanSyncStartEventArgs(message));
        }

        protected virtual void OnSyncFailed()
        {
            SyncFailed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSyncCompleted()
        {
            SyncCompleted?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSyncAlert(OceanSyncAlertEventArgs args)
        {
            SyncAlert?.Invoke(this, args);
        }
    }
}
