/*
 * Reply to a trust request, with one entry per user holding contact fields and Trusted and Failed
 * flags. The constructor starts the list empty, and ToCloudUsers later keeps only the entries
 * whose Failed is false.
 */
using System;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.Cloud
{
    public class TrustUserResponse
    {
        public TrustUserResponse()
        {
            this.UpdatedTrustDetails = new();
        }

        public List<TrustUserDetailsResponse> UpdatedTrustDetails { get; set; }
    }

    public class TrustUserDetailsResponse
    {
        public Guid UserId { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        public string UserEmail { get; set; }
        public string UserCompany { get; set; }
        public string UserPhone { get; set; }
        public bool Trusted { get; set; }
        public bool Failed { get; set; }

    }
}
