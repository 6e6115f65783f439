/*
 * Share command payload holding a list of ShareEntity items; each names an entity by id,
 * EntityType and name, with a ToShare flag, message, comment and target user list, all reference
 * fields null until assigned.
 */
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class MyBoxShareEntityCommandDto : BaseSyncDataTransferObject
    {
        public List<ShareEntity> Entities { get; set; } = null!;

        public MyBoxShareEntityCommandDto() : base()
        {
        }
    }

    public class ShareEntity
    {
        public Guid EntityId { get; set; }
        public EntityType EntityType { get; set; }
        public string EntityName { get; set; } = null!;
        public bool ToShare { get; set; }
        public string Message { get; set; } = null!;
        public string Comment { get; set; } = null!;
        public List<string> UserList { get; set; } = null!;
    }
}
