/*
 * Gathers locally stored entities that still need pushing to the cloud, writes push results back
 * to their rows, and looks entities up by id and EntityType, all through one OceanNextDbContext
 * created in the constructor and shared by every method. GetAllDirty decides which rows are
 * pending and orders them by kind. GetAllDirtyWithDependencies returns one SessionMeas or
 * SessionTemplate together with the folders above it. TryMarkAsPushed matches each push response
 * to the entity that was sent and updates the stored row. GetEntity throws and logs diagnostics
 * when nothing is found, while GetEntityOrDefault turns any failure into null.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using OceanSync.Core.Data;
using OceanSync.Core.Data.DbContextFactory;
using OceanSync.Core.Data.MyBox;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.DTOs.Cloud.Extensions;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Enums;
using OceanSync.Core.Extensions;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Services.CloudClient;
using System.Collections.Concurrent;

namespace OceanSync.DesktopApp.Models.Services;



public partial class OceanNextEntityStorage : IEntityStorage
{
    private readonly ILogger _logger;
    private readonly IAuthService _authService;
    /// <summary>
    /// Created once per instance and reused by every call; TryMarkAsPushed changes this context's
    /// change-tracker settings, and those settings stay in effect for later calls on the same
    /// instance.
    /// </summary>
    private readonly OceanNextDbContext _oceanNextDbContext;

    public OceanNextEntityStorage(ILogger<OceanNextEntityStorage> logger, IAuthService authService,
        ICustomDbContextFactory<OceanNextDbContext> oceanNextDbContextFactory)
    {
        _logger = logger;
        _authService = authService;
        _oceanNextDbContext = oceanNextDbContextFactory.CreateDbContext();
    }
    
    /// <summary>
    /// An entity counts as pending when it is Dirty or has no CloudID yet, and its Hash is
    /// non-empty. For example, CloudID null with Dirty false and Hash "x" is included, but Dirty
    /// true with an empty Hash is left out.
    /// </summary>
    public async Task<List<IEntity>> GetAllDirty()
    {
        var dirtyEntities = new List<IEntity>();
        
        // All candidate collections are read from the checker built over this context, not queried
        // directly here.
        var blockChecker = await BlockChecker.CreateCheckerAndIndexEntities(_oceanNextDbContext);
        var dirtyFacilities = blockChecker.Facilities.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash));
        var dirtyDepartments = blockChecker.Departments.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash));
        var dirtyRooms = blockChecker.Rooms.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash));
        
        var dirtyMeasFolders = blockChecker.MeasFolders.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash));
        var dirtySessionMeas = blockChecker.SessionMeas.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash ));

        var dirtyGenerators = blockChecker.Generators.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash));
        var dirtyTubes = blockChecker.Tubes.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash));
        var dirtyUserDefEquipments = blockChecker.UserDefEquipments.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash));
        
        var dirtySessionTemplateFolders = blockChecker.SessionTemplateFolders.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash));
        var dirtySessionTemplates = blockChecker.SessionTemplates.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash));
        
        var dirtyReportTemplateFolders = blockChecker.ReportTemplateFolders.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash));
        var dirtyReportTemplates = blockChecker.ReportTemplates.Where(x => (x is { Dirty: true } || x is { CloudID: null }) && !string.IsNullOrEmpty(x.Hash));


        // OceanNext entities
        dirtyEntities.AddRange(dirtyFacilities);
        dirtyEntities.AddRange(dirtyDepartments);
        dirtyEntities.AddRange(dirtyRooms);

        // MachineDir entities
        dirtyEntities.AddRange(dirtyMeasFolders.SortHierarchical());
        dirtyEntities.AddRange(dirtySessionMeas);
        
        // Shared entities
        dirtyEntities.AddRange(dirtyGenerators);
        dirtyEntities.AddRange(dirtyTubes);
        dirtyEntities.AddRange(dirtyUserDefEquipments.SortHierarchical());
        
        // Static
        dirtyEntities.AddRange(dirtySessionTemplateFolders.SortHierarchical());
        dirtyEntities.AddRange(dirtySessionTemplates);
        
        dirtyEntities.AddRange(dirtyReportTemplateFolders.SortHierarchical());
        dirtyEntities.AddRange(dirtyReportTemplates);

        return dirtyEntities;
    }

    /// <summary>
    /// Only SessionMeas and SessionTemplate are handled; any other type throws.
    /// </summary>
    public async Task<List<IEntity>> GetAllDirtyWithDependencies(EntityType entityType, Guid entityId)
    {
        if (entityType == EntityType.SessionMeas)
        {
            return await GetEntityAncestorChain(entityId, entityType);
        }
        if (entityType == EntityType.SessionTemplate)
        {
            return await GetSessionTemplateDependencies(entityId, entityType);

        }
        throw new Exception($"Non supported EntityType: {entityType}");
    }

    /// <summary>
    /// Returns the outermost folder first and the template last. For example, template T in folder
    /// B, whose parent A has ParentFolderId Guid.Empty, goes [T] → [B, T] → [A, B, T], and the loop
    /// then stops because A's parent id is empty.
    /// </summary>
    private async Task<List<IEntity>> GetSessionTemplateDependencies(Guid entityId, EntityType entityType)
    {
        var sessionTemplate = await GetEntityOrDefault(entityId, entityType) as SessionTemplate;
        if (sessionTemplate == null)
        {
            throw new Exception($"Entity not found: {entityId}, EntityType: {entityType}");
        }

        var entities = new List<IEntity> {sessionTemplate };
        
        SessionTemplateFolder? currentFolder  = null;
        
        // A null or empty FolderId means the template sits at the root, so the list holds only the
        // template.
        if (sessionTemplate.FolderId != null && sessionTemplate.FolderId != Guid.Empty)
        {
            currentFolder = await GetEntityOrDefault(sessionTemplate.FolderId.Value, EntityType.SessionTemplateFolder) as SessionTemplateFolder;
            
            // If the direct folder cannot be loaded, the template is returned alone.
            if (currentFolder is null)
            {
                return entities;
            }

            entities.Insert(0, currentFolder);
        }

        // The walk ends at a folder whose ParentFolderId is Guid.Empty, or when a lookup yields
        // null. In the second case the list keeps the ancestors already found.
        while (currentFolder is not null && currentFolder.ParentFolderId != Guid.Empty)
        {
            currentFolder = await GetEntityOrDefault(currentFolder.ParentFolderId, EntityType.SessionTemplateFolder) as SessionTemplateFolder;
            
            if (currentFolder is not null)
            {
                entities.Insert(0, currentFolder);
            }
        }
  
        return entities;
    }


    /// <summary>
    /// Each response is matched by RequestId to an entity in takenEntitiesDictionary. Responses
    /// with no match, or with an error code, are logged and skipped. Any exception returns false;
    /// otherwise the method returns true after a single save.
    /// </summary>
    public async Task<bool> TryMarkAsPushed(Dictionary<Guid, IEntity> takenEntitiesDictionary, List<EntityPushResponse> pushResponses)
    {
        try
        {
            _oceanNextDbContext.ChangeTracker.AutoDetectChangesEnabled = false;
            // Clearing the tracker detaches cached instances, so FindAsync below reads the current
            // row from the database instead of returning a tracked copy.
            _oceanNextDbContext.ChangeTracker.Clear();
            
            foreach (var pushResponse in pushResponses)
            {
                if (!takenEntitiesDictionary.TryGetValue(pushResponse.RequestId, out var entity))
                {
                    _logger.LogError("Failed to find {Entity} ", pushResponse.CloudEntityId);
                    continue;
                }
                
                if (pushResponse.ErrorCode != CloudEntityPushErrorCodes.NoError)
                {
                    _logger.LogWarning("Failed to push {Entity} with Error code: {Error}, message: {ErrorMessage}", pushResponse.CloudEntityId, pushResponse.Error(), pushResponse.ErrorMessage);
                    continue;
                }

                var entityType = entity.GetType();

                // The lookup uses the runtime type of the sent entity and its primary key. A row
                // that no longer exists yields null and is skipped.
                var dbEntity = (IEntity?) await _oceanNextDbContext.FindAsync(entityType, entity.Id);
                
                if (dbEntity != null)
                {
                    // Dirty is cleared and RowVersion taken from the cloud only when the stored
                    // hash still equals the hash the cloud received. If the row changed after it
                    // was taken, it stays dirty for a later push, but CloudID is still recorded.
                    if (dbEntity.Hash == pushResponse.CloudEntityHash)
                    {
                        dbEntity.Dirty = false;
                        dbEntity.RowVersion = pushResponse.CloudEntityVersion;
                    }
                    dbEntity.CloudID = pushResponse.CloudEntityId;
                    
                    // Automatic change detection is off, so the entry must be marked Modified
                    // explicitly or SaveChangesAsync would not write it.
                    _oceanNextDbContext.Entry(dbEntity).State = EntityState.Modified;
                }
            }

            await _oceanNextDbContext.SaveChangesAsync();
        }
        catch (Exception e)
        {
            _logger.LogWarning(e, "Could not mark entities as pushed");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds a name of the form "prefix (CONFLICTING COPY machine yyyy-MM-dd)", adding "(n)" when
    /// conflictNumber is not 0. An existing snippet is cut off first. For example, in "Report
    /// (CONFLICTING COPY …)" the marker is at index 8, so the prefix becomes name[..6], which is
    /// "Report". A marker at index 2 or lower is not stripped.
    /// </summary>
    private string GetConflictedEntityName(string entityName, int conflictNumber)
    {
        var existingConflictSnippetStartPos = entityName.IndexOf("CONFLICTING COPY", StringComparison.Ordinal);
        var preFix = existingConflictSnippetStartPos > 2 ? entityName[..(existingConflictSnippetStartPos - 2)] : entityName;
        
        var conflictSnippet = $"(CONFLICTING COPY" +
                              $" {Environment.MachineName}" +
                              $" {DateTime.Now:yyyy-MM-dd})" +
                              $"{(conflictNumber == 0 ? "" : $"({conflictNumber})")}";
        
        var newName = $"{preFix} {conflictSnippet}";

        // When the result exceeds 100 characters, exactly the overflow is cut from the end of the
        // prefix. For example, a 110-character result loses its prefix's last 10 characters, and
        // the snippet is kept whole.
        const int maxAllowedLength = 100;
        if (newName.Length > maxAllowedLength)
        {
            var numberOfCharsOverSizeLimit = newName.Length - maxAllowedLength;
            preFix = preFix.Substring(0, preFix.Length - numberOfCharsOverSizeLimit);
            return $"{preFix} {conflictSnippet}";
        }
        
        return newName;
    }
    
    
    /// <summary>
    /// Maps each EntityType to its DbSet. Types not listed give null and then take the not-found
    /// path, so the method returns an entity or throws.
    /// </summary>
    public async Task<IEntity?> GetEntity(Guid entityId, EntityType entityType)
    {
        IEntity? entity = entityType switch
        {
            EntityType.SessionMeas => await _oceanNextDbContext.SessionMeas.FirstOrDefaultAsync(x => x.Id == entityId),
            EntityType.SessionTemplate => await _oceanNextDbContext.SessionTemplate.FirstOrDefaultAsync(x => x.Id == entityId),
            EntityType.MeasFolder => await _oceanNextDbContext.MeasFolder.FirstOrDefaultAsync(x => x.Id == entityId),
            EntityType.Dept => await _oceanNextDbContext.Dept.FirstOrDefaultAsync(x => x.Id == entityId),
            EntityType.Facility => await _oceanNextDbContext.Facility.FirstOrDefaultAsync(x => x.Id == entityId),
            EntityType.Room => await _oceanNextDbContext.Room.FirstOrDefaultAsync(x => x.Id == entityId),
            EntityType.Generator => await _oceanNextDbContext.Generator.FirstOrDefaultAsync(x => x.Id == entityId),
            EntityType.ReportTemplate => await _oceanNextDbContext.ReportTemplate.FirstOrDefaultAsync(x => x.Id == entityId),
            EntityType.ReportTemplateFolder => await _oceanNextDbContext.ReportTemplateFolder.FirstOrDefaultAsync(x => x.Id == entityId),
            EntityType.SessionTemplateFolder => await _oceanNextDbContext.SessionTemplateFolder.FirstOrDefaultAsync(x => x.Id == entityId),
            EntityType.Tube => await _oceanNextDbContext.Tube.FirstOrDefaultAsync(x => x.Id == entityId),
            EntityType.UserDefEquipment => await _oceanNextDbContext.UserDefEquipment.FirstOrDefaultAsync(x => x.Id == entityId),
            _ => null
        };
        
        // Before throwing, the method logs the connection's data source, whether the registry's
        // OceanDatabase string equals the context's connection string, and for SessionMeas or
        // SessionTemplate every stored id, flagging any id equal to entityId.
        if (entity is null)
        {
            _logger.LogError($"Could not find entity: {entityId} with EntityType: {entityType}");
            _logger.LogError("DBContext DataSource: " + _oceanNextDbContext.Database.GetDbConnection().DataSource);
            _logger.LogError("Registry ConnectionString matches DBContext: " + (RegistryHelper.ReadStringFromOceanSyncRegistry("OceanDatabase") == _oceanNextDbContext.Database.GetDbConnection().ConnectionString));
            _logger.LogError($"All Entities of Type {entityType}");
            _logger.LogError($"=================================");

            if (entityType == EntityType.SessionMeas)
            {
                // Enumerating the DbSet runs a query over the whole table.
                foreach (var sessionMeas in _oceanNextDbContext.SessionMeas)
                {
                    _logger.LogError($"SessionMeas, ID: {sessionMeas.Id}");

                    if (sessionMeas.Id == entityId)
                    {
                        _logger.LogError("This should be a hit!");

                    }
                }
            }
            else if (entityType == EntityType.SessionTemplate)
            {
                foreach (var sessionTemplate in _oceanNextDbContext.SessionTemplate)
                {
                    _logger.LogError($"SessionTemplate, ID: {sessionTemplate.Id}");

                    if (sessionTemplate.Id == entityId)
                    {
                        _logger.LogError("This should be a hit!");
                    }
                }
            }

            throw new Exception($"Shared Entity not found: {entityId}");
        }

        return entity;

    }
    
    /// <summary>
    /// Every exception from GetEntity is caught, including the not-found exception and database
    /// errors, and becomes null.
    /// </summary>
    public async Task<IEntity?> GetEntityOrDefault(Guid entityId, EntityType entityType)
    {
        try
        {
            return await GetEntity(entityId, entityType);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Reports a conflict only when the hashes differ and either the existing entity is Dirty or
    /// both row versions are set with the existing one at least as high. For example, existing 5
    /// and new 4 with different hashes is a conflict. Existing 3 and new 4, not dirty, is not. A
    /// dirty entity with null versions and a different hash is a conflict.
    /// </summary>
    private bool IsConflict<T>(T existing, T newEntity) where T : class, IEntity
    {
        // We compare the Hash because we cannot guarantee that the same machine is syncing the entities. Both in
        // Local and Cloud to Local syncs
        return ((existing.RowVersion >= newEntity.RowVersion && existing.RowVersion.HasValue && newEntity.RowVersion.HasValue) || existing.Dirty) &&
               existing.Hash != newEntity.Hash;
    }
}
