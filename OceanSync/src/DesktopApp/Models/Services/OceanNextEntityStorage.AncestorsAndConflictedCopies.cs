/*
 * Builds the chain of stored entities above a measurement session, and writes an entity together
 * with its conflicted copy into the local OceanNext database. Lookups go through
 * GetEntityOrDefault, and writes go through the private add-or-update helper, which saves after
 * each single entity. The chain is returned root first, so callers can read it as a path from the
 * facility down to the session.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Data.MyBox;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.Services;

/// <summary>
/// EntityStorage class handles entities. Queries are performed via supplied connections to the server, which handles data processing,
/// hierarchies, search, qatriangle etc.
/// Client (desktop app) stores a local variant of the server database just for the purpose of speed.
/// </summary>
public partial class OceanNextEntityStorage : IEntityStorage
{
    /// <summary>
    /// Throws unless the id resolves to a SessionMeas. Each parent is inserted at the front, so for
    /// facility F, department D, room R, and folder A holding folder B holding session S, the
    /// result is [F, D, R, A, B, S]. A link that cannot be loaded is left out of the list.
    /// </summary>
    public async Task<List<IEntity>> GetEntityAncestorChain(Guid entityId, EntityType entityType)
    {
        SessionMeas session = await GetEntityOrDefault(entityId, entityType) as SessionMeas ??
                              throw new Exception($"Entity not found: {entityId}, EntityType: {entityType}");
        var entitiesAccross = new List<IEntity>() { session };
        MeasFolder? folder = null;
        if (session.FolderId is not null && session.FolderId != Guid.Empty)
        {
            folder = await GetEntityOrDefault(session.FolderId.Value, EntityType.MeasFolder) as MeasFolder;
            if (folder is not null)
                entitiesAccross.Insert(0, folder);
        }
        // build folder ancestry
        if (folder is not null)
        {
            // Walks up until a folder has no parent. If a parent cannot be loaded, folder becomes
            // null and the walk stops there.
            while (folder is not null && folder.ParentFolderId != Guid.Empty)
            {
                folder = await GetEntityOrDefault(folder.ParentFolderId, EntityType.MeasFolder) as MeasFolder;
                if (folder is not null)
                    entitiesAccross.Insert(0, folder);
            }
        }
        Guid roomId = Guid.Empty;
        // After a full walk, folder is the topmost folder, so its room takes precedence over the
        // session's own room. The session's room is used when the walk ended without a folder or
        // when that folder has no room.
        if (folder is not null && folder.RoomId is not null && folder.RoomId != Guid.Empty)
        {
            roomId = folder.RoomId.Value;
        }
        else
        {
            if (session.RoomId is not null && session.RoomId != Guid.Empty)
            {
                roomId = session.RoomId.Value;
            }
        }
        // build room ancestry
        if (roomId != Guid.Empty)
        {
            Room? currentRoom = await GetEntityOrDefault(roomId, EntityType.Room) as Room;
            if (currentRoom is not null)
            {
                entitiesAccross.Insert(0, currentRoom);
            }
            // The department and the facility are only looked up when the level below was found
            // and points to a non-empty id.
            if (currentRoom is not null && currentRoom.DepartmentId != Guid.Empty)
            {
                Dept? dept = await GetEntityOrDefault(currentRoom.DepartmentId, EntityType.Dept) as Dept;
                if (dept is not null)
                {
                    entitiesAccross.Insert(0, dept);
                }
                if (dept is not null && dept.FacilityId != Guid.Empty)
                {
                    Facility? plant = await GetEntityOrDefault(dept.FacilityId, EntityType.Facility) as Facility;
                    if (plant is not null)
                    {
                        entitiesAccross.Insert(0, plant);
                    }
                }
            }
        }

        return entitiesAccross;
    }

    /// <summary>
    /// Returns false without saving when newEntity is null or of a type not listed. Otherwise it
    /// saves newEntity and then the copy, each in its own save, so the first stays stored if the
    /// second fails.
    /// </summary>
    public async Task<bool> SaveEntityAsConflictedCopy<T>(T? newEntity, T conflictedCopy)
        where T : class, IEntity
    {
        // Matching on the concrete type makes the helper use the DbSet of that mapped type even
        // when the caller's T is a base type or an interface.
        switch (newEntity)
        {
            case Facility:
                await AddOrUpdateEntityAsync((newEntity as Facility)!);
                await AddOrUpdateEntityAsync((conflictedCopy as Facility)!);
                break;
            case Dept:
                await AddOrUpdateEntityAsync((newEntity as Dept)!);
                await AddOrUpdateEntityAsync((conflictedCopy as Dept)!);
                break;
            case Room:
                await AddOrUpdateEntityAsync((newEntity as Room)!);
                await AddOrUpdateEntityAsync((conflictedCopy as Room)!);
                break;
            case MeasFolder:
                await AddOrUpdateEntityAsync((newEntity as MeasFolder)!);
                await AddOrUpdateEntityAsync((conflictedCopy as MeasFolder)!);
                break;
            case SessionTemplateFolder:
                await AddOrUpdateEntityAsync((newEntity as SessionTemplateFolder)!);
                await AddOrUpdateEntityAsync((conflictedCopy as SessionTemplateFolder)!);
                break;
            case SessionTemplate:
                await AddOrUpdateEntityAsync((newEntity as SessionTemplate)!);
                await AddOrUpdateEntityAsync((conflictedCopy as SessionTemplate)!);
                break;
            case SessionMeas:
                await AddOrUpdateEntityAsync((newEntity as SessionMeas)!);
                await AddOrUpdateEntityAsync((conflictedCopy as SessionMeas)!);
                break;
            case UserDefEquipment:
                await AddOrUpdateEntityAsync((newEntity as UserDefEquipment)!);
                await AddOrUpdateEntityAsync((conflictedCopy as UserDefEquipment)!);
                break;
            case ReportTemplateFolder:
                await AddOrUpdateEntityAsync((newEntity as ReportTemplateFolder)!);
                await AddOrUpdateEntityAsync((conflictedCopy as ReportTemplateFolder)!);
                break;
            case ReportTemplate:
                await AddOrUpdateEntityAsync((newEntity as ReportTemplate)!);
                await AddOrUpdateEntityAsync((conflictedCopy as ReportTemplate)!);
                break;
            case Tube:
                await AddOrUpdateEntityAsync((newEntity as Tube)!);
                await AddOrUpdateEntityAsync((conflictedCopy as Tube)!);
                break;
            case Generator:
                await AddOrUpdateEntityAsync((newEntity as Generator)!);
                await AddOrUpdateEntityAsync((conflictedCopy as Generator)!);
                break;
            default:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Adds the entity, or overwrites the stored row with the same Id, and saves.
    /// </summary>
    private async Task AddOrUpdateEntityAsync<T>(T entity) where T : class, IEntity
    {
        // Looks up the row by Id in the set for T. When a row exists, its tracked values are
        // overwritten property by property from the given entity, and the given entity itself is
        // not attached.
        var existing = await _oceanNextDbContext.Set<T>().FirstOrDefaultAsync(x => x.Id == entity.Id);
        if (existing is null)
        {
            await _oceanNextDbContext.Set<T>().AddAsync(entity);
        }
        else
        {
            _oceanNextDbContext.Entry(existing).CurrentValues.SetValues(entity);
        }

        // Each call saves separately, so every entity is written in its own transaction.
        await _oceanNextDbContext.SaveChangesAsync();
    }
}
