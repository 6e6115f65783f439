/*
 * Contract for local entity storage during sync: listing dirty entities, optionally with
 * dependencies of one entity, writing and reading single entities by id and type, and marking
 * taken entities as pushed from push responses.
 */
using OceanSync.Core.Data.MyBox;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Enums;

namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface IEntityStorage
    {
        Task<List<IEntity>> GetAllDirty();
        Task<List<IEntity>> GetAllDirtyWithDependencies(EntityType entityType, Guid entityId);
        Task<bool> TryMarkAsPushed(Dictionary<Guid, IEntity> takenEntitiesDictionary, List<EntityPushResponse> pushResponses);
        Task<UpdatedEntity> WriteEntityAsync<T>(T entity) where T : class, IEntity;
        Task<IEntity> GetEntity(Guid entityId, EntityType entityType) ;
    }
}
