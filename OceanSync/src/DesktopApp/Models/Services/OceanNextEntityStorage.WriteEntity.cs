/*
 * Writes one incoming entity into the local database inside a transaction and reports the result
 * as an UpdatedEntity. If no stored row has the entity's Id, it is inserted, and a live entity
 * owned by the local user is renamed until NameExistsInSameFolder returns false. If a row exists,
 * the entity is owned by the local user and IsConflict reports a clash, the stored version is kept
 * as a clone under a conflict name and the incoming entity replaces it. Otherwise the incoming
 * entity simply replaces the stored row. Any failure rolls back the transaction, detaches the
 * entity, logs the error and rethrows it.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using OceanSync.Core.Data.MyBox;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.Services;

public partial class OceanNextEntityStorage : IEntityStorage
{
    public async Task<UpdatedEntity> WriteEntityAsync<T>(T entity) where T : class, IEntity
    {
        // The change tracker is cleared so an instance with the same key, still tracked from an
        // earlier call, cannot clash with the entity attached here. Automatic change detection
        // stays off after this method returns.
        _oceanNextDbContext.ChangeTracker.AutoDetectChangesEnabled = false;
        _oceanNextDbContext.ChangeTracker.Clear();
        await using var transaction = await _oceanNextDbContext.Database.BeginTransactionAsync();
        var e = new UpdatedEntity();
        try
        {
            // The tracker was just cleared, so this query loads and tracks a fresh copy of the
            // stored row, or returns null if there is none.
            var remoteEntity = _oceanNextDbContext.Set<T>().FirstOrDefault(x => x.Id == entity.Id);
            var userId = Guid.Parse(_authService.GetLocalUser().UserId);
            var isConflict = false;
            string copyName;
            if (remoteEntity is null)
            {
                // Renaming applies only to a live entity owned by the local user; a deleted or
                // foreign entity is inserted under its own name even if that name is taken.
                if (entity.DeletedState == 0 && entity.OwnerId == userId)
                {
                    var nameChanged = false;
                    copyName = entity.Name;
                    var j = 0;

                    // j is raised before each rename, so the first candidate uses index 1, the
                    // second index 2, and so on, all built from the original name kept in
                    // copyName.
                    while (await NameExistsInSameFolder(entity))
                    {
                        j++;
                        entity.Name = GetConflictedEntityName(copyName, j);
                        nameChanged = true;
                        isConflict = true;
                    }

                    // The hash is computed again only when the name changed, so it is built from
                    // the renamed entity.
                    if (nameChanged)
                    {
                        entity.Dirty = true;
                        var hash = new HashHelper();
                        hash.AddValue(entity);
                        entity.Hash = hash.CalculateHash();
                    }
                }

                await _oceanNextDbContext.AddAsync(entity);
                e.EntityId = entity.Id;
                e.EntityType = entity.EntityType;
                // There was no stored row, so there is no earlier deleted state to report.
                e.DeletedStateBefore = null;
                e.DeletedStateAfter = entity.DeletedState;
                e.IsConflict = isConflict;
                _oceanNextDbContext.Entry(entity).State = EntityState.Added;
            }
            else if (entity.OwnerId == userId &&
                     IsConflict(remoteEntity, entity))
            {
                var remoteEntityAlternative = remoteEntity.Clone();
                copyName = remoteEntityAlternative.Name;
                var i = 0;
                // Unlike the insert path, the first candidate uses index 0 and is set before the
                // loop checks it. If that name is taken, i moves to 1, then 2, until
                // IsNameAlreadyExist returns false.
                remoteEntityAlternative.Name = GetConflictedEntityName(copyName, i);

                while (await IsNameAlreadyExist(remoteEntityAlternative, entity))
                {
                    i++;
                    remoteEntityAlternative.Name = GetConflictedEntityName(copyName, i);
                }

                remoteEntityAlternative.Dirty = true;
                // The copy is flagged Dirty and any CloudID it carried is cleared, so it does not
                // point at the same cloud record as the row being replaced.
                remoteEntityAlternative.CloudID = null;

                var hash = new HashHelper();
                hash.AddValue(remoteEntityAlternative);
                remoteEntityAlternative.Hash = hash.CalculateHash();

                await _oceanNextDbContext.AddAsync(remoteEntityAlternative);

                // For SessionMeas and SessionTemplate, the stored row is deleted and the incoming
                // instance is inserted whole. For other types, CurrentValues.SetValues copies
                // matching property values onto the tracked row, which is then marked Modified.
                if (typeof(T) == typeof(SessionMeas))
                {
                    _oceanNextDbContext.SessionMeas.Remove((SessionMeas)(object)remoteEntity);
                    _oceanNextDbContext.SessionMeas.Add((SessionMeas)(object)entity);
                    _oceanNextDbContext.Entry((SessionMeas)(object)entity).State = EntityState.Added;
                    _oceanNextDbContext.Entry((SessionMeas)(object)remoteEntity).State = EntityState.Deleted;
                }
                else if (typeof(T) == typeof(SessionTemplate))
                {
                    _oceanNextDbContext.SessionTemplate.Remove((SessionTemplate)(object)remoteEntity);
                    _oceanNextDbContext.SessionTemplate.Add((SessionTemplate)(object)entity);
                    _oceanNextDbContext.Entry((SessionTemplate)(object)entity).State = EntityState.Added;
                    _oceanNextDbContext.Entry((SessionTemplate)(object)remoteEntity).State = EntityState.Deleted;
                }
                else
                {
                    _oceanNextDbContext.Entry(remoteEntity).CurrentValues.SetValues(entity);
                    _oceanNextDbContext.Entry(remoteEntity).State = EntityState.Modified;
                }

                // In a conflict, the result describes the new copy rather than the incoming
                // entity, and IsConflict is always true.
                e.EntityId = remoteEntityAlternative.Id;
                e.EntityType = remoteEntityAlternative.EntityType;
                e.DeletedStateBefore = null;
                e.DeletedStateAfter = remoteEntityAlternative.DeletedState;
                e.IsConflict = true;
                _oceanNextDbContext.Entry(remoteEntityAlternative).State = EntityState.Added;
                remoteEntityAlternative = null;
            }
            else
            {
                // The deleted state is read before the row is replaced, so the result shows the
                // change from stored to incoming.
                e.DeletedStateBefore = remoteEntity.DeletedState;
                if (typeof(T) == typeof(SessionMeas))
                {
                    _oceanNextDbContext.SessionMeas.Remove((SessionMeas)(object)remoteEntity);
                    _oceanNextDbContext.SessionMeas.Add((SessionMeas)(object)entity);
                    _oceanNextDbContext.Entry((SessionMeas)(object)entity).State = EntityState.Added;
                    _oceanNextDbContext.Entry((SessionMeas)(object)remoteEntity).State = EntityState.Deleted;
                }
                else if (typeof(T) == typeof(SessionTemplate))
                {
                    _oceanNextDbContext.SessionTemplate.Remove((SessionTemplate)(object)remoteEntity);
                    _oceanNextDbContext.SessionTemplate.Add((SessionTemplate)(object)entity);
                    _oceanNextDbContext.Entry((SessionTemplate)(object)entity).State = EntityState.Added;
                    _oceanNextDbContext.Entry((SessionTemplate)(object)remoteEntity).State = EntityState.Deleted;
                }
                else
                {
                    _oceanNextDbContext.Entry(remoteEntity).CurrentValues.SetValues(entity);
                    _oceanNextDbContext.Entry(remoteEntity).State = EntityState.Modified;
                }

                e.EntityId = remoteEntity.Id;
                e.EntityType = remoteEntity.EntityType;
                e.DeletedStateAfter = entity.DeletedState;
            }

            // Changes are saved first and committed second; if either step throws, the catch block
            // rolls back, so no partial write stays.
            await _oceanNextDbContext.SaveChangesAsync();
            await transaction.CommitAsync();
            return e;
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            // The incoming entity is detached so it does not stay tracked after the failed write.
            // The exception is then rethrown to the caller.
            _oceanNextDbContext.Entry(entity).State = EntityState.Detached;
            _logger.LogError(ex, ex.Message);
            throw;
        }
    }
}
