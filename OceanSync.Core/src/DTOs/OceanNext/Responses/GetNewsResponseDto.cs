/*
 * Command reply returning news items as CloudNews entities under NewsResponses.
 */
using System.Collections.Generic;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class GetNewsResponseDto: BaseCommandResponseDto
    {
        public List<CloudNews> NewsResponses { get; set; }
    }
}
