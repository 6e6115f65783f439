/*
 * List of users to trust. The constructor starts it empty, so callers can add entries without a
 * null check.
 */
using OceanSync.Core.DTOs.OceanSync;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.Cloud
{
    public class TrustUserRequest
    {
        public TrustUserRequest()
        {
            this.TrustUsers = new();
        }

        public List<TrustUserDetails> TrustUsers { get; set; }       
    }
}
