/*
 * Push progress report: percent done, pushed versus total element counts, and the entity type
 * being pushed.
 */
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs.OceanNext.Events
{
    public class MyBoxPushProgressEventDto : BaseCommandEventDto
    {
        public double Percent { get; set; }
        public int TotalElements { get; set; }
        public int PushedElements { get; set; }
        public EntityType EntityType { get; set; }
    }
}
