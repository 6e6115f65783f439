/*
 * Exposure log upload reply listing, as strings, the items that succeeded and those that failed.
 */
using System.Collections.Generic;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class ExposureLogsResponseDto : BaseCommandResponseDto
    {
        public List<string> Success { get; set; }
        public List<string> Failed { get; set; }
    }
}
