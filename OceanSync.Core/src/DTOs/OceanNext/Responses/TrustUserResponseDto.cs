/*
 * Command reply carrying the cloud's per-user trust results. The constructor starts the list empty
 * instead of null.
 */
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.Interfaces;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class TrustUserResponseDto : BaseCommandResponseDto
    {
        public TrustUserResponseDto()
        {
            UpdatedTrustDetails = new();
        }

        public List<TrustUserDetailsResponse> UpdatedTrustDetails { get; set; }
    }
}
