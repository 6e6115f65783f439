/*
 * Typed result of a sync entity pull, read from the list-entities endpoint in Repository. It
 * carries the entities, device and subscription status, HasMore and TotalCount, and a sync time.
 */
using OceanSync.Core.Enums;
using OceanSync.Core.Data.MyBox;
using System;
using System.Collections.Generic;
using OceanSync.Core.DTOs.Cloud;

namespace OceanSync.DesktopApp.Models.MyBox
{
    public class MyBoxSyncResponse<T> where T : IEntity
    {
        public MyBoxDeviceStatus DeviceStatus { get; set; }
        public MyBoxSubscriptionStatus SubscriptionStatus { get; set; }
        public List<T> Entities { get; set; }
        public bool HasMore { get; set; }
        public int TotalCount { get; set; }
        public DateTime LastSynced { get; set; }
    }
}
