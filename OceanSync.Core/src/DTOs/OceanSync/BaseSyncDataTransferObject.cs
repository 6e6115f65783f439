/*
 * Common base for sync command payloads: each carries a required command id and timestamp.
 */
using OceanSync.Core.Interfaces;
using System.ComponentModel.DataAnnotations;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class BaseSyncDataTransferObject : ISyncDto
    {
        [Required]
        public Guid CommandId { get; set; }
        [Required]
        public DateTime DateTime { get; set; }
    }
}
