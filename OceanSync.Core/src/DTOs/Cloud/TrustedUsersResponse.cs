/*
 * Wraps a list of trusted user models returned by the cloud.
 */
using OceanSync.Core.Model;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.Cloud;

public class TrustedUsersResponse
{
    public List<TrustedUserModel> TrustedUsers { get; set; }
}
