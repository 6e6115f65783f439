/*
 * Status query naming, through GetStatusCommandId, an earlier command separate from this one's own
 * CommandId.
 */
using System.ComponentModel.DataAnnotations;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class GetCommandStatusCommandDto : BaseSyncDataTransferObject
    {
        [Required]
        public Guid GetStatusCommandId { get; set; }

        public GetCommandStatusCommandDto() : base()
        {
        }
    }
}
