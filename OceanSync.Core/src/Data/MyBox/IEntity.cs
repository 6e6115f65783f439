using OceanSync.Core.Enums;
using System;

namespace OceanSync.Core.Data.MyBox
{
    /// <summary>
    /// Members shared by the synced entities: identity, owner and cloud Guids, deletion state,
    /// hash, a dirty flag and two index values, along with a Clone method.
    /// </summary>
    public interface IEntity
    {
        Guid Id { get; set; }
        string? Name { get; set; }
        int? RowVersion { get; set; }
        Guid? OwnerId { get; set; }
        int? DeletedState { get; set; }
        DateTime? DeletedDateTime { get; set; }
        bool BlockSync { get; set; }
        string? Hash { get; set; }
        Guid? CloudID { get; set; }
        /// <summary>
        /// Get-only, so EF Core mappings for entities that implement this interface ignore it
        /// rather than store it.
        /// </summary>
        EntityType EntityType { get; }
        bool Dirty { get; set; }
        public int SyncedIndex { get; set; }
        public int SharedIndex { get; set; }
        public IEntity Clone();
    }
}
