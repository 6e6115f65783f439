/*
 * Pull progress report: percent done, pulled versus total element counts, the entity type in
 * progress and a free-text operation label.
 */
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs.OceanNext.Events
{
    public class MyBoxPullProgressEventDto : BaseCommandEventDto
    {
        public double Percent { get; set; }
        public int TotalElements { get; set; }
        public int PulledElements { get; set; }
        public EntityType EntityType { get; set; }
        public string Operation { get; set; }
    }
}
