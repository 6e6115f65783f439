/*
 * Reply to a share request: device and subscription status, plus one MyBoxShareStatus entry per
 * share outcome.
 */
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Enums;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.Cloud
{
    public class EntityShareResponse
    {
        public MyBoxDeviceStatus DeviceStatus { get; set; }
        public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
        public List<MyBoxShareStatus> SharedWithUsersStatus { get; set; }
    }
}
