/*
 * Synchronizes local entities with a remote service in three stages. Pull methods page changed
 * records into a queue database and advance per-type watermarks kept in SyncManifest rows.
 * WriteAllToOceanNext drains that queue into the main local database, deleting each queue row only
 * after it has been written. Push methods group dirty local entities into batches, send them, and
 * mark them as pushed from the responses. PullAll, PushAll, PushWithDependencies and
 * WriteAllToOceanNext share one single-slot semaphore, so only one of them runs at a time in an
 * instance, and most of their loops stop early once the DatabaseLocked mutex is open.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using OceanSync.Core.Data;
using OceanSync.Core.Data.DbContextFactory;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Data.MyBox;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.DTOs.OceanNext;
using OceanSync.Core.DTOs.OceanNext.Events;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.Core.Extensions;
using OceanSync.Core.Helper;
using OceanSync.Core.Model;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.MyBox;
using OceanSync.DesktopApp.Models.SyncCommands;
using Serilog.Events;
using System.Diagnostics;
using System.Security.Cryptography;

namespace OceanSync.DesktopApp.Models.Services;

public class MyBoxService : IMyBoxService
{
    private readonly ILogger<MyBoxService> _logger;
    private readonly IEntityStorage _entityStorage;
    private readonly IRepository _repository;
    /// <summary>
    /// Creates contexts for the queue database, which holds pulled records, shares, users and the
    /// SyncManifest watermarks. Each method creates and disposes its own context, so objects
    /// returned from one method arrive detached in the next.
    /// </summary>
    private readonly ICustomDbContextFactory<OceanNextQueueDbContext> _queueDbContextFactory;
    /// <summary>
    /// Creates contexts for the main local database, which queued records are written into and
    /// which push requests and ID preparation read from.
    /// </summary>
    private readonly ICustomDbContextFactory<OceanNextDbContext> _nextDbContextFactory;
    private readonly INotificationService _notificationService;
    /// <summary>
    /// Checked for MutexType.DatabaseLocked; when that mutex is open, pushes, writes and
    /// user/entity loops stop before doing more work.
    /// </summary>
    private readonly MutexService _mutexService;
    private readonly IConfiguration _configuration;
    /// <summary>
    /// Single-slot semaphore shared by PullAll, PushAll, PushWithDependencies and
    /// WriteAllToOceanNext. A System.Threading.Semaphore has no thread affinity, so releasing it
    /// after an await on another thread works. It is not reentrant, so none of these four methods
    /// may call another of them while holding it.
    /// </summary>
    private readonly Semaphore myBoxSem = new Semaphore(1, 1);

    public MyBoxService(ILogger<MyBoxService> logger, IEntityStorage entityStorage, IRepository repository,
        ICustomDbContextFactory<OceanNextQueueDbContext> oceanNextQueueDbContextFactory, ICustomDbContextFactory<OceanNextDbContext> oceanNextDbContextFactory, INotificationService notificationService, MutexService mutexService, IConfiguration configuration)
    {
        _logger = logger;
        _entityStorage = entityStorage;
        _repository = repository;
        _queueDbContextFactory = oceanNextQueueDbContextFactory;
        _nextDbContextFactory = oceanNextDbContextFactory;
        _notificationService = notificationService;
        _mutexService = mutexService;
        _configuration = configuration;
    }

    #region Pull

    /// <summary>
    /// Pulls trusted users, then shared rows, then each entity type in the listed order into the
    /// queue database. The types run one after another, so an exception in one skips every later
    /// type for this run. MyBoxNotAllowedException is rethrown to the caller, while any other
    /// exception is only logged and the method then completes normally. The semaphore is released
    /// in the finally block in both cases.
    /// </summary>
    public async Task PullAll(bool forcePullAll, string correlationId)
    {
        _logger.LogInformation("Pull all initiated");
        myBoxSem.WaitOne();
        // This runs while the semaphore is held. It catches its own exceptions, so a failed
        // one-time resync does not stop the regular pull that follows.
        await RefreshEverythingOnFirstStartup(correlationId);
        try
        {
            
            await PullTrustedUsersAsync(forcePullAll, correlationId);
            await PullSharedRowsAsync(forcePullAll, correlationId);
            await PullEntitiesAsync<Facility>(forcePullAll, correlationId);
            await PullEntitiesAsync<Dept>(forcePullAll, correlationId);
            await PullEntitiesAsync<Room>(forcePullAll, correlationId);
            await PullEntitiesAsync<MeasFolder>(forcePullAll, correlationId);
            await PullEntitiesAsync<SessionMeas>(forcePullAll, correlationId);
            await PullEntitiesAsync<Generator>(forcePullAll, correlationId);
            await PullEntitiesAsync<Tube>(forcePullAll, correlationId);
            await PullEntitiesAsync<UserDefEquipment>(forcePullAll, correlationId);
            await PullEntitiesAsync<SessionTemplateFolder>(forcePullAll, correlationId);
            await PullEntitiesAsync<SessionTemplate>(forcePullAll, correlationId);
            await PullEntitiesAsync<ReportTemplateFolder>(forcePullAll, correlationId);
            await PullEntitiesAsync<ReportTemplate>(forcePullAll, correlationId);
        }
        catch (MyBoxNotAllowedException mbe)
        {
            _logger.LogInformation(mbe, "PullAll failed. Not allowed for this account");
            throw mbe;
        }
        catch (Exception e)
        {
            _logger.LogWarning(e, "PullAll failed");
        }
        finally
        {
            myBoxSem.Release();
        }

        _logger.LogInformation("Pull all completed");
    }

    /// <summary>
    /// Only intended to run once.
    /// </summary>
    private async Task RefreshEverythingOnFirstStartup(string correlationId)
    {
        // A stored value of 1 marks the one-time resync as done. Any other value returned by the
        // registry helper runs it.
        if (RegistryHelper.ReadIntFromOceanSyncRegistry("ReSyncFirstStartup") == 1)
            return;

        try
        {
            // forcePullAll resets both watermarks to int.MinValue. onlyModified is passed to the
            // repository and also becomes doNotUpdateSyncManifest, so the stored manifest rows are
            // not rewritten and no progress events are sent.
            await PullEntitiesAsync<SessionMeas>(true, correlationId, true);
            await PullEntitiesAsync<SessionTemplate>(true, correlationId, true);
        } 
        catch(Exception e)
        {
            _logger.LogWarning(e,
                $"Something went wrong when trying to resync old measurements.");
            // Returning before the registry write leaves the flag unset, so the resync is tried
            // again on the next PullAll.
            return;
        }

        RegistryHelper.WriteIntToOceanSyncRegistry("ReSyncFirstStartup", 1);
    }

    /// <summary>
    /// Upserts one trusted user into the queue CloudUser table by CloudUserId. When a manifest is
    /// given, it raises the manifest's SyncedIndex to the user's UpdatedIndex in the same save.
    /// Example: a SyncedIndex of 40 and an UpdatedIndex of 55 store 55, while an UpdatedIndex of 30
    /// keeps 40.
    /// </summary>
    public async Task WriteTrustedUserToQueue(TrustedUserModel user, SyncManifest? lastSynced, string correlationId)
    {
        try
        {
            using var queueDbContext = _queueDbContextFactory.CreateDbContext();
            var trustedUserOld = await queueDbContext.CloudUser.AsNoTracking().FirstOrDefaultAsync(x => x.CloudUserId == user.TrustedUserId);
            if (lastSynced != null)
            {
                lastSynced.SyncedIndex = lastSynced.SyncedIndex > user.UpdatedIndex
                    ? lastSynced.SyncedIndex
                    : user.UpdatedIndex;
                // The manifest comes from a context that is already disposed. Setting its state to
                // Modified attaches it here, so the whole manifest row is written by this
                // SaveChangesAsync together with the user.
                queueDbContext.Entry(lastSynced).State = EntityState.Modified;
            }

            var trustedUser = new CloudUser
            {
                CloudUserId = user.TrustedUserId,
                CloudUserEmail = user.TrustedEmail,
                CloudUserFirstName = user.TrustedFirstName,
                CloudUserLastName = user.TrustedLastName,
                IsTrusted = user.IsTrusted
            };

            if (trustedUserOld != null)
            {
                // The old row was read untracked. Entry attaches it, and SetValues copies the new
                // object's scalar values onto it before it is marked Modified.
                queueDbContext.Entry(trustedUserOld).CurrentValues.SetValues(trustedUser);
                queueDbContext.Entry(trustedUserOld).State = EntityState.Modified;
            }
            else
            {
                queueDbContext.CloudUser.Add(trustedUser);
            }

            await queueDbContext.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to write trusted user to queue");
            // During a pull, later users would save a higher watermark past the failed user.
            if (lastSynced != null)
                throw;
        }
    }
    /// <summary>
    /// Upserts a shared row keyed by SharedRowID, SharedRowTableCode and SharedRowUserEMail
    /// together. When a manifest is given, its SharedIndex is raised to the row's
    /// SharedRowSharedIndex in the same save. ShareEntity passes null, so the watermark is left
    /// alone and failures are only logged.
    /// </summary>
    private async Task WriteSharedRowToQueue(SharedRow share, SyncManifest? lastSynced)
    {
        try
        {
            using var queueDbContext = _queueDbContextFactory.CreateDbContext();

            queueDbContext.ChangeTracker.Clear();

            var shareOld = await queueDbContext.SharedRow.AsNoTracking().FirstOrDefaultAsync(x => x.SharedRowID == share.SharedRowID && x.SharedRowTableCode == share.SharedRowTableCode && x.SharedRowUserEMail == share.SharedRowUserEMail);
            if (lastSynced != null)
            {
                lastSynced.SharedIndex = lastSynced.SharedIndex > share.SharedRowSharedIndex
                    ? lastSynced.SharedIndex
                    : share.SharedRowSharedIndex;
                queueDbContext.Entry(lastSynced).State = EntityState.Modified;
            }

            if (shareOld != null)
            {
                queueDbContext.Entry(shareOld).CurrentValues.SetValues(share);
                queueDbContext.Entry(shareOld).State = EntityState.Modified;
            }
            else
            {
                queueDbContext.SharedRow.Add(share);
                queueDbContext.Entry(share).State = EntityState.Added;
            }

            await queueDbContext.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "failed to write shared row to queue");
            // During a pull, later rows would save a higher watermark past the failed share.
            if (lastSynced != null)
                throw;
        }
    }
    /// <summary>
    /// Advances one watermark in memory and upserts the entity into the queue by CloudID. Entities
    /// with SharedIndex above 0 advance the manifest's SharedIndex; all others advance SyncedIndex.
    /// Example: an entity with SharedIndex 12 and a manifest SharedIndex of 9 sets it to 12 and
    /// leaves SyncedIndex unchanged. An existing queued row is replaced only when the incoming
    /// RowVersion is higher.
    /// </summary>
    private async Task WriteEntityToQueueDatabase<T>(IEntity entity, SyncManifest lastSynced, bool doNotUpdateSyncManifest = false) where T : class, IEntity
    {
        try
        {
            using var queueDbContext = _queueDbContextFactory.CreateDbContext();
            // This query is tracked, so entityOld can be removed or modified directly in this
            // context.
            var entityOld = queueDbContext.Set<T>().FirstOrDefault(x => x.CloudID == entity.CloudID);
            if (entity.SharedIndex > 0)
            {
                lastSynced.SharedIndex = lastSynced.SharedIndex > entity.SharedIndex
                    ? lastSynced.SharedIndex
                    : entity.SharedIndex;
            }
            else
            {
                lastSynced.SyncedIndex = lastSynced.SyncedIndex > entity.SyncedIndex
                    ? lastSynced.SyncedIndex
                    : entity.SyncedIndex;
            }

            // Even when the stored manifest is not written, the in-memory values above have
            // advanced. PullEntitiesAsync sends those values in its next page request.
            if (!doNotUpdateSyncManifest)
                queueDbContext.Entry(lastSynced).State = EntityState.Modified;

            if (entityOld != null)
            {
                // With nullable versions the comparison is false if either side is null. Equal
                // versions also keep the stored row, so re-pulling the same version only moves the
                // watermark.
                if (entity.RowVersion > entityOld.RowVersion)
                {
                    // Reusing the queue row's key keeps the same primary key whether the row is
                    // replaced or updated.
                    entity.Id = entityOld.Id;

                    // SetValues copies only scalar properties. These two types are therefore
                    // deleted and added again under the same Id, so objects reachable from the new
                    // instance are added with it.
                    if (typeof(T) == typeof(SessionMeas))
                    {
                        var oldSession = entityOld as SessionMeas;
                        var newSession = entity as SessionMeas;

                        queueDbContext.SessionMeas.Remove(oldSession!);
                        queueDbContext.SessionMeas.Add(newSession!);
                        queueDbContext.Entry(newSession!).State = EntityState.Added;
                        queueDbContext.Entry(oldSession!).State = EntityState.Deleted;
                    }
                    else if (typeof(T) == typeof(SessionTemplate))
                    {
                        var oldSession = entityOld as SessionTemplate;
                        var newSession = entity as SessionTemplate;

                        queueDbContext.SessionTemplate.Remove(oldSession!);
                        queueDbContext.SessionTemplate.Add(newSession!);
                        queueDbContext.Entry(newSession!).State = EntityState.Added;
                        queueDbContext.Entry(oldSession!).State = EntityState.Deleted;
                    }
                    else
                    {
                        queueDbContext.Entry(entityOld).CurrentValues.SetValues(entity);
                        queueDbContext.Entry(entityOld).State = EntityState.Modified;
                    }
                }
            }
            else
            {
                await queueDbContext.AddAsync(entity);
                queueDbContext.Entry(entity).State = EntityState.Added;
            }

            await queueDbContext.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            // Errors are logged and rethrown, so the page loop stops before a later entity saves
            // the manifest that was already advanced in memory for this one.
            _logger.LogError(ex, ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Pages through the repository for type T, starting from the manifest's current indexes. Each
    /// entity write advances the in-memory manifest, so the next request starts after the highest
    /// index written so far. The loop ends on an empty page or when HasMore is false. A response
    /// reporting an inactive device or subscription throws MyBoxNotAllowedException before anything
    /// from that page is written.
    /// </summary>
    private async Task PullEntitiesAsync<T>(bool forcePullAll, string correlationId, bool onlyModified = false) where T : class, IEntity
    {
        var apiVersion = _configuration.GetValue<int>("ApiVersion");
        var lastSynced = GetSyncedAt<T>();
        var deviceFingerprint = DeviceFingerprintHelper.GetDeviceFingerprint();
        if (forcePullAll)
        {
            // int.MinValue asks for everything from the start. The manifest is detached, so this
            // reset is saved only when an entity write marks it Modified.
            lastSynced.SyncedIndex = int.MinValue;
            lastSynced.SharedIndex = int.MinValue;
        }

        var pulledCount = 0;
        var totalCount = 0;
        var first = false;

        var hash = new HashHelper();
        while (true)
        {
            Stopwatch pullStopwatch = Stopwatch.StartNew();
            var entitiesResponse = await _repository.SyncMyBoxPullEntitiesAsync<T>(lastSynced.SyncedIndex,
                lastSynced.SharedIndex, lastSynced.EntityType, deviceFingerprint, apiVersion, forcePullAll,
                correlationId, onlyModified);
            if ((entitiesResponse.DeviceStatus == MyBoxDeviceStatus.NotActivated || entitiesResponse.SubscriptionStatus == MyBoxSubscriptionStatus.SubscriptionNotActive))
                throw new MyBoxNotAllowedException()
                {
                    SubscriptionStatus = entitiesResponse.SubscriptionStatus,
                    DeviceStatus = entitiesResponse.DeviceStatus
                };


            // The empty-page check comes before totalCount is read, so a type with nothing to pull
            // sends no progress event.
            if (entitiesResponse.Entities.Count == 0)
                break;

            if (!first)
            {
                first = true;
                totalCount = entitiesResponse.TotalCount;
            }


            // Writing in ascending SyncedIndex order means a failure stops the page before any
            // higher index is saved. The stored watermark then never passes the entity that
            // failed.
            var sortedEntities = entitiesResponse.Entities.OrderBy(x=>x.SyncedIndex);
            foreach (var entity in sortedEntities)
            {
                hash.Reset();
                hash.AddValue(entity);
                hash.CalculateHash();

                // The clone, not the object from the response, is attached to the queue context.
                var cloneEntity = entity.Clone();

                await WriteEntityToQueueDatabase<T>(cloneEntity, lastSynced, onlyModified);
            }
            
            pulledCount += entitiesResponse.Entities.Count;
            // Example: 250 entities pulled out of a TotalCount of 1000 gives 25.0 percent. If
            // TotalCount is 0 while entities still arrive, the double division yields infinity
            // instead of throwing.
            var progressEvent = new MyBoxPullProgressEventDto
            {
                DateTime = DateTime.UtcNow,
                TotalElements = totalCount,
                EntityType = EntityExtensions.GetTypeAsEntityType<T>(),
                PulledElements = pulledCount,
                Percent = ((double)pulledCount / totalCount) * 100.0,
                Operation = "Downloading"
            };

            if (!onlyModified)
            {
                _notificationService.SendMessage(NotificationActionMessage.SendMyBoxPullProgressEvent, progressEvent);
            }

            // HasMore false ends the loop after this page is written, so no extra empty request is
            // made.
            if (!entitiesResponse.HasMore)
                break;
        }
    }
    /// <summary>
    /// Fetches trusted users in one request, without paging, from the TrustedUsers watermark. Each
    /// write passes the manifest, so a failed user is rethrown. That stops this loop and, in
    /// PullAll, every pull after it.
    /// </summary>
    private async Task PullTrustedUsersAsync(bool forcePullAll, string correlationId)
    {
        var lastSynced = GetUsersSyncedAt(forcePullAll);
        if (forcePullAll)
            lastSynced.SyncedIndex = int.MinValue;

        var users = await _repository.SyncTrustedUsersAsync(lastSynced.SyncedIndex, correlationId);
        foreach (var user in users.TrustedUsers)
        {
            await WriteTrustedUserToQueue(user, lastSynced, correlationId);
        }

    }

    private async Task PullSharedRowsAsync(bool forcePullAll, string correlationId)
    {
        var lastSynced = GetSharesSyncedAt(forcePullAll);
        // A forced pull of shares restarts from 0, not from int.MinValue as entity pulls do.
        int lastSyncedIndex = forcePullAll == true ? 0 : lastSynced.SharedIndex;
        var apiVersion = _configuration.GetValue<int>("ApiVersion");
        // Ascending SharedRowSharedIndex order keeps the watermark saved with each row from
        // passing a row that has not been written yet.
        var sharedRows = (await _repository.GetSharedRowsAsync(lastSyncedIndex, apiVersion, correlationId)).OrderBy(x => x.SharedRowSharedIndex);
        foreach (var share in sharedRows)
        {
            await WriteSharedRowToQueue(share, lastSynced);
        }
    }

    /// <summary>
    /// Returns the manifest for T. On first use it creates one with SyncedIndex int.MinValue and
    /// saves it, so the first pull starts from the beginning. The context is disposed on return, so
    /// callers get a detached object and attach it themselves when saving.
    /// </summary>
    private SyncManifest GetSyncedAt<T>() where T : class, IEntity
    {
        var entityType = EntityExtensions.GetTypeAsEntityType<T>();
        using var queueDbContext = _queueDbContextFactory.CreateDbContext();
        var lastSynced = queueDbContext.SyncManifest.FirstOrDefault(x => x.EntityType == entityType );
        if (lastSynced == null)
        {
            lastSynced = queueDbContext.SyncManifest
                .Add(new SyncManifest { EntityType = entityType, SyncedIndex = int.MinValue }).Entity;
            queueDbContext.Entry(lastSynced).State = EntityState.Added;
            queueDbContext.SaveChanges();
        }

        return lastSynced;
    }
    /// <summary>
    /// Works like GetSyncedAt, but for the TrustedUsers manifest row.
    /// </summary>
    private SyncManifest GetUsersSyncedAt(bool forcePullAll)
    {
        using var queueDbContext = _queueDbContextFactory.CreateDbContext();
        var lastSynced = queueDbContext.SyncManifest.FirstOrDefault(x => x.EntityType == EntityType.TrustedUsers);
        if (lastSynced == null)
        {
            lastSynced = queueDbContext.SyncManifest.Add(new SyncManifest { EntityType = EntityType.TrustedUsers, SyncedIndex = int.MinValue }).Entity;
            queueDbContext.Entry(lastSynced).State = EntityState.Added;
            queueDbContext.SaveChanges();
        }

        return lastSynced;
    }

    private SyncManifest GetSharesSyncedAt(bool forcePullAll)
    {
        using var queueDbContext = _queueDbContextFactory.CreateDbContext();
        // Works like GetSyncedAt, but for the SharedRow manifest. A new row starts with
        // SharedIndex 0, which matches the forced starting point used by PullSharedRowsAsync.
        var lastSynced = queueDbContext.SyncManifest.AsNoTracking().FirstOrDefault(x => x.EntityType == EntityType.SharedRow);
        if (lastSynced == null)
        {
            lastSynced = queueDbContext.SyncManifest.Add(new SyncManifest { EntityType = EntityType.SharedRow, SyncedIndex = int.MinValue, SharedIndex = 0 }).Entity;
            queueDbContext.Entry(lastSynced).State = EntityState.Added;
            queueDbContext.SaveChanges();
        }

        return lastSynced;
    }
    #endregion

    #region Push

    /// <summary>
    /// Pushes every dirty entity in batches. Each batch is converted to requests and sent. If any
    /// response reports an inactive subscription or device, the method returns at once with those
    /// statuses. Otherwise the batch is marked as pushed and a progress event is sent. A batch that
    /// throws is logged and skipped, and because i has already moved past it, the next batch still
    /// runs.
    /// </summary>
    public async Task<MyBoxPushAllResponseData> PushAll(Guid userId, string correlationId)
    {
        _logger.LogInformation("Push all initiated");
        // When the database is locked, nothing is pushed, the semaphore is never taken, and both
        // statuses come back as Unknown.
        if (_mutexService.IsMutexOpen(MutexType.DatabaseLocked))
        {
            return new MyBoxPushAllResponseData()
            {
                SubscriptionStatus = MyBoxSubscriptionStatus.Unknown,
                DeviceStatus = MyBoxDeviceStatus.Unknown,
            };
        }
        try
        {
            // The wait is inside the try, so the finally block releases the semaphore on every
            // exit, including the early returns below.
            myBoxSem.WaitOne();
            Stopwatch sw = Stopwatch.StartNew();
            var entities = await _entityStorage.GetAllDirty();
            // MyBoxPushCount caps the number of entities in one batch.
            int syncCount = _configuration.GetSection("MyBox").GetValue<int>("MyBoxPushCount");
            // The outer loop has no increment. The inner loop advances i once for each entity it
            // takes.
            for (int i = 0; i < entities.Count;)
            {
                if (_mutexService.IsMutexOpen(MutexType.DatabaseLocked))
                {
                    break;
                }
                try
                {
                    List<IEntity> takenEntities = new List<IEntity>();
                    //take till different type
                    for (int j = 0; j < syncCount; j++)
                    {
                        // Batch rules: a batch ends at the size limit or where the next entity has
                        // a different type. SessionMeas, SessionTemplate, TubeLog and Tube always go
                        // in a batch of one. Example with a limit of 10 and types A,A,B,SessionMeas,
                        // SessionMeas: the batches are [A,A], [B], [SessionMeas], [SessionMeas].
                        if (i == entities.Count)
                            break;
                        takenEntities.Add(entities[i]);
                        if (entities[i].EntityType == EntityType.SessionMeas ||
                            entities[i].EntityType == EntityType.SessionTemplate ||
                            entities[i].EntityType == EntityType.TubeLog ||
                            entities[i].EntityType == EntityType.Tube)
                        {
                            i++;
                            break;
                        }

                        // Only the next entity is compared. Entities of one type that are not
                        // adjacent in the dirty list therefore end up in separate batches.
                        if (i < entities.Count - 1 && entities[i].EntityType != entities[i + 1].EntityType)
                        {
                            i++;
                            break;
                        }

                        i++;
                    }
                    var takenEntitiesDictionary = new Dictionary<Guid, IEntity>();
                    foreach (var entity in takenEntities)
                    {
                        // Entities without a row version are sent as version 0, and entities
                        // without an owner are sent as owned by the pushing user.
                        entity.RowVersion ??= 0;
                        entity.OwnerId ??= userId;
                    }
                    var requests = new List<EntityPushRequest>();
                    foreach (var entity in takenEntities)
                    {
                        try
                        {
                            using var nextDbContext = _nextDbContextFactory.CreateDbContext();
                            // An entity whose conversion throws is logged and dropped from this
                            // batch. It is neither sent nor passed to TryMarkAsPushed.
                            var request = entity.ToRequestModel(nextDbContext, DeviceFingerprintHelper.GetDeviceFingerprint(), _configuration.GetValue<int>("ApiVersion"));
                            // RequestId maps each response back to its entity in TryMarkAsPushed.
                            // A duplicate RequestId makes Add throw, which drops that entity the
                            // same way.
                            takenEntitiesDictionary.Add(request.RequestId, entity);
                            requests.Add(request);
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex, "Error when preparing for sync.");
                        }
                    }
                    Stopwatch sw2 = Stopwatch.StartNew();
                    var pushResponses = await _repository.SyncMyBoxPushEntityAsync(requests, correlationId);
                    // A lock that opens during the request ends the loop after the batch was sent
                    // but before it is marked as pushed.
                    if (_mutexService.IsMutexOpen(MutexType.DatabaseLocked)) break;
                    var subscriptionNotAllowed = pushResponses.Exists(x => x.SubscriptionStatus == MyBoxSubscriptionStatus.SubscriptionNotActive);
                    var deviceNotAllowed = pushResponses.Exists(x => x.DeviceStatus == MyBoxDeviceStatus.NotActivated);
                    if (subscriptionNotAllowed || deviceNotAllowed)
                    {
                        return new MyBoxPushAllResponseData()
                        {
                            SubscriptionStatus = subscriptionNotAllowed ? MyBoxSubscriptionStatus.SubscriptionNotActive : MyBoxSubscriptionStatus.SubscriptionActive,
                            DeviceStatus = deviceNotAllowed ? MyBoxDeviceStatus.NotActivated : MyBoxDeviceStatus.Activated
                        };
                    }
                    Stopwatch sw4 = Stopwatch.StartNew();
                    // Only entities whose request was built are in the dictionary, so only they
                    // can be marked as pushed here.
                    await _entityStorage.TryMarkAsPushed(takenEntitiesDictionary, pushResponses);
                    // PushedElements counts every entity taken so far, including ones whose
                    // conversion failed. Example: 25 dirty entities batched as 10, 10 and 5 report
                    // 40, 80 and 100 percent.
                    var progress = new MyBoxPushProgressEventDto
                    {
                        DateTime = DateTime.UtcNow,
                        TotalElements = entities.Count,
                        PushedElements = i,
                        EntityType = takenEntities.FirstOrDefault()!.EntityType,
                        Percent = (double)i / entities.Count * 100.0
                    };

                    _notificationService.SendMessage(NotificationActionMessage.SendMyBoxPushProgressEvent, progress);
                   
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, ex.Message);
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, ex.Message);
        } finally
        {
            myBoxSem.Release();
        }

        // SubscriptionActive and Activated are returned whenever the loop ends without a
        // not-allowed response, including after logged errors or a lock break.
        var response = new MyBoxPushAllResponseData()
        {
            SubscriptionStatus = MyBoxSubscriptionStatus.SubscriptionActive,
            DeviceStatus = MyBoxDeviceStatus.Activated
        };
        _logger.LogInformation("Push all completed");

        return response;
    }

    /// <summary>
    /// Uses the same batching and marking as PushAll, but on the dirty entities returned by
    /// GetAllDirtyWithDependencies for one entity. Only an inactive subscription stops the loop
    /// early. The device status returned then comes from DeviceFingerprintHelper.DeviceIsActivated
    /// rather than from the push responses.
    /// </summary>
    public async Task<MyBoxPushAllResponseData> PushWithDependencies(Guid userId, Guid entityId, EntityType entityType, string correlationId)
    {
        _logger.LogInformation("Push with Dependencies initiated");
        if (_mutexService.IsMutexOpen(MutexType.DatabaseLocked))
        {
            return new MyBoxPushAllResponseData()
            {
                SubscriptionStatus = MyBoxSubscriptionStatus.Unknown,
                DeviceStatus = MyBoxDeviceStatus.Unknown
            };
        }
        try
        {
            myBoxSem.WaitOne();
            Stopwatch sw = Stopwatch.StartNew();
            var entities = await _entityStorage.GetAllDirtyWithDependencies(entityType, entityId);
            int syncCount = _configuration.GetSection("MyBox").GetValue<int>("MyBoxPushCount");
            for (int i = 0; i < entities.Count;)
            {
                if (_mutexService.IsMutexOpen(MutexType.DatabaseLocked))
                {
                    break;
                }
                try
                {
                    List<IEntity> takenEntities = new List<IEntity>();
                    //take till different type
                    for (int j = 0; j < syncCount; j++)
                    {
                        if (i == entities.Count)
                            break;
                        takenEntities.Add(entities[i]);
                        if (entities[i].EntityType == EntityType.SessionMeas ||
                            entities[i].EntityType == EntityType.SessionTemplate ||
                            entities[i].EntityType == EntityType.TubeLog ||
                            entities[i].EntityType == EntityType.Tube)
                        {
                            i++;
                            break;
                        }

                        if (i < entities.Count - 1 && entities[i].EntityType != entities[i + 1].EntityType)
                        {
                            i++;
                            break;
                        }

                        i++;
                    }
                  
                    var takenEntitiesDictionary = new Dictionary<Guid, IEntity>();
                    foreach (var entity in takenEntities)
                    {
                        entity.RowVersion ??= 0;
                        entity.OwnerId ??= userId;
                    }
                    var requests = new List<EntityPushRequest>();
                    foreach (var entity in takenEntities)
                    {
                        try
                        {
                            using var nextDbContext = _nextDbContextFactory.CreateDbContext();
                            var request = entity.ToRequestModel(nextDbContext, DeviceFingerprintHelper.GetDeviceFingerprint(), _configuration.GetValue<int>("ApiVersion"));
                            takenEntitiesDictionary.Add(request.RequestId, entity);
                            requests.Add(request);
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex, "Error when preparing for sync.");
                        }
                    }
                    Stopwatch sw2 = Stopwatch.StartNew();
                    var pushResponses = await _repository.SyncMyBoxPushEntityAsync(requests, correlationId);
                    Stopwatch sw3 = Stopwatch.StartNew();
                    if (_mutexService.IsMutexOpen(MutexType.DatabaseLocked)) break;
                    var subscriptionNotAllowed = pushResponses.Exists(x => x.SubscriptionStatus == MyBoxSubscriptionStatus.SubscriptionNotActive);
                    // Inside this branch subscriptionNotAllowed is always true, so the returned
                    // SubscriptionStatus is always SubscriptionNotActive.
                    if (subscriptionNotAllowed)
                    {
                        return new MyBoxPushAllResponseData()
                        {
                            SubscriptionStatus = subscriptionNotAllowed ? MyBoxSubscriptionStatus.SubscriptionNotActive : MyBoxSubscriptionStatus.SubscriptionActive,
                            DeviceStatus = DeviceFingerprintHelper.DeviceIsActivated() ? MyBoxDeviceStatus.Activated : MyBoxDeviceStatus.NotActivated
                        };
                    }
                    await _entityStorage.TryMarkAsPushed(takenEntitiesDictionary, pushResponses);

                    var progress = new MyBoxPushProgressEventDto
                    {
                        DateTime = DateTime.UtcNow,
                        TotalElements = entities.Count,
                        PushedElements = i,
                        EntityType = takenEntities.FirstOrDefault()!.EntityType,
                        Percent = (double)i / entities.Count * 100.0
                    };

                    _notificationService.SendMessage(NotificationActionMessage.SendMyBoxPushProgressEvent, progress);

                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, ex.Message);
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, ex.Message);
        }
        finally
        {
            myBoxSem.Release();
        }

        var response = new MyBoxPushAllResponseData()
        {
            SubscriptionStatus = MyBoxSubscriptionStatus.SubscriptionActive,
            DeviceStatus = MyBoxDeviceStatus.Activated
        };
        _logger.LogInformation("Push all completed");

        return response;
    }
    #endregion

    /// <summary>
    /// Drains the queue database into the main database: users first, then each entity type in the
    /// same order as the pull, then shares. Results from every entity write are collected. An
    /// exception skips the remaining steps but keeps what was collected, and the completion event
    /// is sent only when at least one entity was updated.
    /// </summary>
    public async Task<MyBoxSyncDatabaseUpdatedResponse> WriteAllToOceanNext(Guid userId)
    {
        _logger.LogInformation("Write all to ocean next initiated");
        // The semaphore is taken before the lock check, so the early return below has to release
        // it itself.
        myBoxSem.WaitOne();
        var syncDatabaseRepsonse = new MyBoxSyncDatabaseUpdatedResponse();

        if (_mutexService.IsMutexOpen(MutexType.DatabaseLocked))
        {
            myBoxSem.Release();
            return syncDatabaseRepsonse;
        }

        try
        {
            await WriteUsersToOceanNext();
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<Facility>(userId));
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<Dept>(userId));
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<Room>(userId));
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<MeasFolder>(userId));
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<SessionMeas>(userId));
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<Generator>(userId));
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<Tube>(userId));
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<UserDefEquipment>(userId));
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<SessionTemplateFolder>(userId));
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<SessionTemplate>(userId));
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<ReportTemplateFolder>(userId));
            syncDatabaseRepsonse.UpdatedEntities.AddRange(await WriteEntitiesToOceanNext<ReportTemplate>(userId));
            // Shares are written after the entities. The share step looks up SessionMeas and
            // SessionTemplate rows by CloudID in the main database.
            await WriteSharesToOceanNext(userId);
        }
        catch (Exception e)
        {
            _logger.LogError(e, e.Message);
        } finally
        {
            myBoxSem.Release();
        }

        _logger.LogInformation("Write all to ocean next completed");
        // Users and shares written alone do not count, so they never trigger this event.
        if (syncDatabaseRepsonse.UpdatedEntities.Any())
        {  
            var dbUpdateCompleted = new MyBoxDatabaseUpdateCompleteEventDto
            {
                DateTime = DateTime.UtcNow
            };

            _notificationService.SendMessage(NotificationActionMessage.SendMyBoxDatabaseUpdateCompleteEvent, dbUpdateCompleted);
        }

        return syncDatabaseRepsonse;
    }
    /// <summary>
    /// Shares entities with users. An entity without a cloud ID, or still dirty, is synced first: a
    /// single PullAll per call, then a push with dependencies, a reload and a queue drain, so that
    /// it can gain a cloud ID. Statuses for missing entities, entities without a cloud ID, and
    /// invalid or own email addresses are built locally. The rest go out in one request, the
    /// returned statuses are stored as shared rows and users, and the local statuses are appended
    /// to the server's list.
    /// </summary>
    public async Task<MyBoxShareEntityResponseData> ShareEntity(List<ShareEntity> entities, Guid userId, string userEmail, string correlationId)
    {
        
        try
        {
            var responseShareList = new List<MyBoxShareStatus>();
            var entitiesToShare = new List<ShareEntity>();
            bool hasPulled = false;

            foreach (var shareEntity in entities)
            {
                var entity = await _entityStorage.GetEntity(shareEntity.EntityId, shareEntity.EntityType);
                
                if(entity != null && (entity.CloudID == null || entity.CloudID == Guid.Empty || entity.Dirty == true))
                {
                    //full pull
                    if (!hasPulled)
                    {
                        // A MyBoxNotAllowedException from PullAll reaches the catch at the end of
                        // this method, which logs and rethrows it.
                        await PullAll(false, correlationId);
                    }
                    hasPulled = true;
                    await PushWithDependencies(userId, entity.Id, shareEntity.EntityType, correlationId);

                    // The entity is reloaded so that a cloud ID assigned by the push and the queue
                    // drain is visible to the checks below.
                    entity = await _entityStorage.GetEntity(shareEntity.EntityId, shareEntity.EntityType);

                    await WriteAllToOceanNext(userId);
                }
                

                var invalidEmails = new List<string>();
                foreach (var userEmailForShare in shareEntity.UserList)
                {
                    // A missing entity produces one EntityNotFound status per requested email,
                    // using the caller's ID.
                    if (entity == null)
                    {
                        var stat = new MyBoxShareStatus
                        {
                            EntityType = shareEntity.EntityType,
                            EntityId = shareEntity.EntityId,
                            SharedWithUserEmail = userEmailForShare,
                            MyBoxShareStatusCode = MyBoxShareStatusCode.EntityNotFound,
                            SharedAt = DateTime.MinValue,
                            SharedWithUserId = Guid.Empty
                        };

                        responseShareList.Add(stat);
                    }
                    else
                    {
                        // Still having no cloud id after the push is reported as
                        // EntityWithoutCloudID for every requested user.
                        if(entity.CloudID == null || entity.CloudID == Guid.Empty){
                            var stat = new MyBoxShareStatus
                            {
                                EntityType = shareEntity.EntityType,
                                EntityId = shareEntity.EntityId,
                                SharedWithUserEmail = userEmailForShare,
                                MyBoxShareStatusCode = MyBoxShareStatusCode.EntityWithoutCloudID,
                                SharedAt = DateTime.MinValue,
                                SharedWithUserId = Guid.Empty
                            };

                            responseShareList.Add(stat);
                        } else if (!Validate.EmailValidator(userEmailForShare) || string.Equals(userEmail, userEmailForShare, StringComparison.OrdinalIgnoreCase))
                        {
                            invalidEmails.Add(userEmailForShare);
                            var stat = new MyBoxShareStatus
                            {
                                EntityType = entity.EntityType,
                                EntityId = (Guid)entity.CloudID,
                                SharedWithUserEmail = userEmailForShare,
                                MyBoxShareStatusCode = MyBoxShareStatusCode.InvalidEmailExpression,
                                SharedAt = DateTime.MinValue,
                                SharedWithUserId = Guid.Empty
                            };

                            responseShareList.Add(stat);
                        }
                    }
                }

                // Only invalid addresses are removed. An entity without a cloud ID keeps its list,
                // but the check below leaves it out of the request.
                shareEntity.UserList.RemoveAll(x => invalidEmails.Contains(x));

                if(entity != null)
                {
                    if(entity.CloudID != null && entity.CloudID != Guid.Empty && shareEntity.UserList.Count > 0)
                    {
                        // The caller's ShareEntity object is changed in place. The request and the
                        // Message and Comment lookups below therefore match on the cloud ID.
                        shareEntity.EntityId = (Guid)entity.CloudID;
                        shareEntity.EntityName = entity.Name;
                        entitiesToShare.Add(shareEntity);
                    }
                    
                }
            }

            // When nothing is left to send, no request is made. Both statuses are Unknown, and
            // only the local statuses are returned.
            if (entitiesToShare.Count == 0)
            {
                return new MyBoxShareEntityResponseData
                {
                    DeviceStatus = MyBoxDeviceStatus.Unknown,
                    SubscriptionStatus = MyBoxSubscriptionStatus.Unknown,
                    SharedWithUsersStatus = responseShareList
                }; 
            }

            EntityShareRequest request = new EntityShareRequest
            {
                Entities = entitiesToShare,
                DeviceFingerprint = DeviceFingerprintHelper.GetDeviceFingerprint()
            };

            var entityShareResponse = await _repository.SyncMyBoxShareEntityAsync(request, correlationId);

            MyBoxShareEntityResponseData shareResponse = new MyBoxShareEntityResponseData
            {
                DeviceStatus = entityShareResponse.DeviceStatus,
                SubscriptionStatus = entityShareResponse.SubscriptionStatus,
                SharedWithUsersStatus = entityShareResponse.SharedWithUsersStatus
            };

            foreach (var sharedStatus in entityShareResponse.SharedWithUsersStatus)
            {
                // SharedRowEntityDeleted is true for every status except Success, RequestSent and
                // Expired. For example, an EntityNotFound status from the server is stored with
                // SharedRowEntityDeleted set to true.
                var share = new SharedRow
                {
                    SharedRowID = sharedStatus.EntityId ?? Guid.Empty,
                    SharedRowTableCode = (int)sharedStatus.EntityType,
                    SharedRowCloudUserID = sharedStatus.SharedWithUserId ?? Guid.Empty,
                    SharedRowShareDateTime = sharedStatus.SharedAt,
                    SharedRowLastSyncDateTime = DateTime.UtcNow,
                    SharedRowUserEMail = sharedStatus.SharedWithUserEmail,
                    SharedRowShareStatus = sharedStatus.MyBoxShareStatusCode,
                    SharedRowMessage = entitiesToShare.FirstOrDefault(x => x.EntityId == sharedStatus.EntityId)?.Message,
                    SharedRowComment = entitiesToShare.FirstOrDefault(x => x.EntityId == sharedStatus.EntityId)?.Comment,
                    SharedRowEntityDeleted = !(sharedStatus.MyBoxShareStatusCode == MyBoxShareStatusCode.Success 
                    || sharedStatus.MyBoxShareStatusCode == MyBoxShareStatusCode.RequestSent 
                    || sharedStatus.MyBoxShareStatusCode == MyBoxShareStatusCode.Expired)
                };

                // With a null manifest, no watermark moves and a failed row is only logged.
                await WriteSharedRowToQueue(share, null);
            }
            // This drains every share in the queue, not only the rows just written.
            await WriteSharesToOceanNext(userId);

            // Only recipients with a cloud id and an accepted status become users. IsTrusted is
            // set only for Success. Distinct compares the anonymous objects by value, so repeated
            // statuses for the same user collapse.
            var trustedUsers = entityShareResponse.SharedWithUsersStatus.Where(x => x.SharedWithUserId != null && x.SharedWithUserId != Guid.Empty && (x.MyBoxShareStatusCode == MyBoxShareStatusCode.Success || x.MyBoxShareStatusCode == MyBoxShareStatusCode.RequestSent || x.MyBoxShareStatusCode == MyBoxShareStatusCode.Expired))
                .Select(x => new { x.SharedWithUserId, x.SharedWithUserEmail, x.MyBoxShareStatusCode}).Distinct()
                .Select(x => new CloudUser
                {
                    CloudUserId = x.SharedWithUserId.Value,
                    CloudUserEmail = x.SharedWithUserEmail,
                    IsTrusted = x.MyBoxShareStatusCode == MyBoxShareStatusCode.Success
                })                
                .ToList();
            // With an explicit list, these users go straight to the main database and no queue
            // rows are deleted.
            await WriteUsersToOceanNext(trustedUsers);

            // The local statuses are appended to the list object that came back from the server.
            shareResponse.SharedWithUsersStatus.AddRange(responseShareList);

            return shareResponse;
            
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, ex.Message);
            throw;
        }

    }

    /// <summary>
    /// Merges cloud users into the main database, each in its own queue transaction, and stops as
    /// soon as the lock opens. With no list given, it reads every queued user and deletes each one
    /// from the queue after writing it. For an existing user, empty incoming name, company, phone
    /// or email values keep the stored values, while IsTrusted is always overwritten.
    /// </summary>
    private async Task WriteUsersToOceanNext(List<CloudUser>? cloudUsers = null)
    {
        using var queueDbContext = _queueDbContextFactory.CreateDbContext();
        List<CloudUser> users = cloudUsers ?? await queueDbContext.CloudUser.AsNoTracking().ToListAsync();

        foreach (var user in users.TakeWhile(user => !_mutexService.IsMutexOpen(MutexType.DatabaseLocked)))
        {
            // The queue deletion is saved inside this transaction before the main database save
            // and committed only after it. A failed main database save therefore rolls the queue
            // row back, and that user is tried again next time.
            IDbContextTransaction transaction = await queueDbContext.Database.BeginTransactionAsync();
            try
            {
                using var nextDbContext = _nextDbContextFactory.CreateDbContext();
                var userResult = nextDbContext.CloudUser.AsNoTracking().FirstOrDefault(x => x.CloudUserId == user.CloudUserId);
                if (userResult != null)
                {
                    userResult.CloudUserFirstName = string.IsNullOrEmpty(user.CloudUserFirstName) ? userResult.CloudUserFirstName : user.CloudUserFirstName;
                    userResult.CloudUserLastName = string.IsNullOrEmpty(user.CloudUserLastName) ? userResult.CloudUserLastName : user.CloudUserLastName;
                    userResult.CloudUserCompany = string.IsNullOrEmpty(user.CloudUserCompany) ? userResult.CloudUserCompany : user.CloudUserCompany;
                    userResult.CloudUserPhone = string.IsNullOrEmpty(user.CloudUserPhone) ? userResult.CloudUserPhone : user.CloudUserPhone;
                    userResult.CloudUserEmail = string.IsNullOrEmpty(user.CloudUserEmail) ? userResult.CloudUserEmail : user.CloudUserEmail;
                    userResult.IsTrusted = user.IsTrusted;
                    // The row was read untracked. Setting it to Modified attaches it and writes
                    // all of its columns.
                    nextDbContext.Entry(userResult).State = EntityState.Modified;
                }
                else
                    nextDbContext.CloudUser.Add(user);
                
                if (cloudUsers == null)
                {
                    queueDbContext.ChangeTracker.Clear();
                    queueDbContext.Remove(user);
                    await queueDbContext.SaveChangesAsync(); 
                }

                await nextDbContext.SaveChangesAsync();

                await transaction.CommitAsync();

            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync();
                _logger.LogError(ex.Message, ex);
            }
        }
    }
    /// <summary>
    /// Moves every queued share into the main database. An existing main row is deleted for
    /// EntityUnshared and updated otherwise. A share for the current user with no main row is never
    /// added; instead, a status other than Success removes shared copies owned by others. Any other
    /// new share is added. Each queue row is deleted in the same transaction pattern as the users.
    /// </summary>
    private async Task WriteSharesToOceanNext(Guid currentUserId)
    {
        using var queueDbContext = _queueDbContextFactory.CreateDbContext();
        List<SharedRow> shareListToWrite = await queueDbContext.SharedRow.AsNoTracking().ToListAsync();
        
        foreach (var share in shareListToWrite)
        {
            IDbContextTransaction transaction = await queueDbContext.Database.BeginTransactionAsync();
            using var nextDbContext = _nextDbContextFactory.CreateDbContext();
            // cloneShare holds the values adjusted for the main database. The original share keeps
            // the queue values and is used for the status and user checks and for the queue
            // deletion.
            var cloneShare = share.PrepareIDsForNext(nextDbContext);
            try
            { 
                var shareResult = nextDbContext.SharedRow.AsNoTracking().FirstOrDefault(x => x.SharedRowID == cloneShare.SharedRowID && x.SharedRowTableCode == cloneShare.SharedRowTableCode && x.SharedRowUserEMail == cloneShare.SharedRowUserEMail);
                nextDbContext.ChangeTracker.Clear();
                if (shareResult != null)
                {
                    // An EntityUnshared status removes the local share row instead of updating it.
                    if(share.SharedRowShareStatus == MyBoxShareStatusCode.EntityUnshared)
                    {
                        nextDbContext.Remove(shareResult);
                        nextDbContext.Entry(shareResult).State = EntityState.Deleted;
                    }
                    else 
                    {
                        // ToLocalTime treats a time of Unspecified kind as UTC. Both times must be
                        // non-null here.
                        cloneShare.SharedRowLastSyncDateTime = cloneShare.SharedRowLastSyncDateTime!.Value.ToLocalTime();
                        cloneShare.SharedRowShareDateTime = cloneShare.SharedRowShareDateTime!.Value.ToLocalTime();
                        nextDbContext.Entry(shareResult).CurrentValues.SetValues(cloneShare);
                        nextDbContext.Entry(shareResult).State = EntityState.Modified;
                    }
                }
                else if(share.SharedRowCloudUserID == currentUserId)
                {
                    // For the current user as recipient, any status other than Success deletes
                    // SessionMeas or SessionTemplate rows with that CloudID. Rows with a null
                    // owner or null CloudID, and rows the user owns, are kept. Other table codes
                    // leave the list empty, and nothing is deleted.
                    if (share.SharedRowShareStatus != MyBoxShareStatusCode.Success)
                    {
                        var entities = new List<IEntity>();
                        switch (share.SharedRowTableCode)
                        {
                            case (int)EntityType.SessionMeas:
                                entities = nextDbContext.SessionMeas.Where(x=>x.CloudID == share.SharedRowID).Cast<IEntity>().ToList();
                                break;
                            case (int)EntityType.SessionTemplate:
                                entities = nextDbContext.SessionTemplate.Where(x => x.CloudID == share.SharedRowID).Cast<IEntity>().ToList();
                                break;
                        }

                        foreach (var entity in entities)
                        {
                            if (entity.OwnerId != currentUserId && entity.OwnerId != null && entity.CloudID != null)
                                nextDbContext.Entry(entity).State = EntityState.Deleted;
                        }
                    }
                }
                else
                {
                    cloneShare.SharedRowLastSyncDateTime = cloneShare.SharedRowLastSyncDateTime!.Value.ToLocalTime();
                    cloneShare.SharedRowShareDateTime = cloneShare.SharedRowShareDateTime!.Value.ToLocalTime();
                    nextDbContext.SharedRow.Add(cloneShare);
                    nextDbContext.Entry(cloneShare).State = EntityState.Added;
                }

                queueDbContext.ChangeTracker.Clear();
                queueDbContext.Remove(share);
                await queueDbContext.SaveChangesAsync();

                await nextDbContext.SaveChangesAsync();
                await transaction.CommitAsync();

            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync();
                _logger.LogError(ex,ex.Message);
            }
        }
    }
    /// <summary>
    /// Writes every queued entity of type T into the main database through _entityStorage and
    /// removes its queue row, collecting the UpdatedEntity results. MeasFolder,
    /// ReportTemplateFolder, SessionTemplateFolder and UserDefEquipment are first reordered with
    /// SortHierarchicalFromCloud. A failed entity is rolled back and logged, and its queue row
    /// stays for the next run.
    /// </summary>
    private async Task<List<UpdatedEntity>> WriteEntitiesToOceanNext<T>(Guid userId) where T : class, IEntity
    {
        using var queueDbContext = _queueDbContextFactory.CreateDbContext();
        List<T>? queuedEntities = await queueDbContext.Set<T>().ToListAsync();

        var updatedEntries = new List<UpdatedEntity>();
        // When the lock is already open, nothing is written and the empty list is returned.
        if (_mutexService.IsMutexOpen(MutexType.DatabaseLocked)) return updatedEntries;

        // The switch tests the runtime list type. For example, with T as MeasFolder the list is a
        // List<MeasFolder> and takes the first arm; any other T keeps the queue order.
        queuedEntities = queuedEntities switch
        {
            List<MeasFolder> => queuedEntities.Cast<MeasFolder>().SortHierarchicalFromCloud().Cast<T>().ToList(),
            List<ReportTemplateFolder> => queuedEntities.Cast<ReportTemplateFolder>().SortHierarchicalFromCloud().Cast<T>().ToList(),
            List<SessionTemplateFolder> => queuedEntities.Cast<SessionTemplateFolder>().SortHierarchicalFromCloud().Cast<T>().ToList(),
            List<UserDefEquipment> => queuedEntities.Cast<UserDefEquipment>().SortHierarchicalFromCloud().Cast<T>().ToList(),
            _ => queuedEntities
        };
        var left = queuedEntities.Count;
        var index = 0;

        foreach (var entity in queuedEntities.TakeWhile(entity=>!_mutexService.IsMutexOpen(MutexType.DatabaseLocked)))
        {
            Stopwatch sw2 = Stopwatch.StartNew();
            left--;
            index++;
            var cloneEntity = entity.Clone();
            Stopwatch sw = Stopwatch.StartNew();
            using var nextDbContext = _nextDbContextFactory.CreateDbContext();
            // Entities that PrepareIDsForNext rejects stay in the queue for a later run. They
            // still count toward index for progress reporting.
            if (!cloneEntity.PrepareIDsForNext(nextDbContext, userId))
                continue;

            IDbContextTransaction transaction = await queueDbContext.Database.BeginTransactionAsync();
            try
            {
                var stopwatch = Stopwatch.StartNew();
                // The transaction belongs to the queue context. The write through _entityStorage
                // is a separate call that happens before the queue row is removed.
                var updatedEntity = await _entityStorage.WriteEntityAsync(cloneEntity as T);
                Stopwatch sw3 = Stopwatch.StartNew();
                queueDbContext.Remove(entity);
                queueDbContext.Entry(entity).State = EntityState.Deleted;
                await queueDbContext.SaveChangesAsync();

                await transaction.CommitAsync();
                updatedEntries.Add(updatedEntity);
            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync();
                _logger.LogError(ex, ex.Message);
            }

            // Example: with MyBoxPullCount set to 50 and 120 queued entities, events go out at 50
            // and 100, about 41.7 and 83.3 percent. No event is sent for the last 20.
            if (index % _configuration.GetSection("MyBox").GetValue<int>("MyBoxPullCount") == 0)
            {
                var progressEvent = new MyBoxPullProgressEventDto
                {
                    DateTime = DateTime.UtcNow,
                    TotalElements = queuedEntities.Count,
                    EntityType = EntityExtensions.GetTypeAsEntityType<T>(),
                    PulledElements = index,
                    Percent = ((double)index / queuedEntities.Count) * 100.0,
                    Operation = "Writing"
                };

                _notificationService.SendMessage(NotificationActionMessage.SendMyBoxPullProgressEvent, progressEvent);
            }
        }
        return updatedEntries;
    }

    /// <summary>
    /// Once activation succeeds, every SyncManifest row is deleted, so the next pulls recreate the
    /// manifests at int.MinValue and start over. If the remote call throws, the manifests are kept
    /// and the exception is logged and rethrown.
    /// </summary>
    public async Task<MyBoxDeviceActivationResponseDto> ActivationDevice(MyBoxDeviceActivationRequest myBoxDeviceActivationRequest, string correlationId)
    {
        _logger.LogInformation("Send MyBoxDeviceActivation command");

        try
        {
            var response = await _repository.MyBoxDeviceActivation(myBoxDeviceActivationRequest, correlationId);

            using var queueDbContext = _queueDbContextFactory.CreateDbContext();
            queueDbContext.SyncManifest.RemoveRange(queueDbContext.SyncManifest);
            await queueDbContext.SaveChangesAsync();

            return response;

        }
        catch (Exception ex)
        {
            _logger.LogError(ex.Message, ex);

            throw;
        }
    }

    public async Task<MyBoxDeviceActivationStatusResponseDto> ActivationDeviceStatus(MyBoxDeviceActivationStatusRequest myBoxDeviceActivationStatusRequest, string correlationId)
    {
        _logger.LogInformation("Send MyBoxDeviceActivationStatus command");

        try
        {
            return await _repository.MyBoxDeviceActivationStatus(myBoxDeviceActivationStatusRequest, correlationId);

        }
        catch (Exception ex)
        {
            _logger.LogError(ex.Message, ex);

            // Failures are reported as Unknown instead of being thrown.
            return new MyBoxDeviceActivationStatusResponseDto { DeviceStatus = MyBoxDeviceStatus.Unknown };
        }
    }

    /// <summary>
    /// Forwards the restart request. Any failure is logged and reported as a response with
    /// AllEntitiesShredded set to false.
    /// </summary>
    public async Task<MyBoxRestartResponse> MyBoxRestart(MyBoxRestartRequest request, string correlationId)
    {
        _logger.LogInformation("Send MyBoxRestart command");

        try
        {
            return await _repository.MyBoxRestart(request, correlationId);

        }
        catch (Exception ex)
        {
            _logger.LogError(ex.Message, ex);

            return new MyBoxRestartResponse { AllEntitiesShredded = false };
        }
    }

    /// <summary>
    /// Forwards a trust request and writes the users from the response straight into the main
    /// database, without going through the queue. A null response returns null without writing
    /// anything, and any exception returns an empty TrustUserResponse.
    /// </summary>
    public async Task<TrustUserResponse> TrustUser(TrustUserRequest request, string correlationId)
    {
        _logger.LogInformation("Send TrustUser command");

        try
        {
            var response = await _repository.TrustUser(request, correlationId);

            if (response == null)
                return null;

            await WriteUsersToOceanNext(response?.ToCloudUsers());

            return response;

        }
        catch (Exception ex)
        {
            _logger.LogError(ex.Message, ex);
            return new TrustUserResponse();
        }
    }
}
