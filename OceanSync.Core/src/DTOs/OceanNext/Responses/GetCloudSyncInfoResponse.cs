/*
 * Reports when the last cloud connection and the last authenticated cloud connection happened;
 * either may be null.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Interfaces;
using System;

namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class GetCloudSyncInfoResponse : BaseCommandResponseDto
    {
        public DateTime? LastCloudConnection { get; set; }
        public DateTime? LastAuthCloudConnection { get; set; }
    }
}
