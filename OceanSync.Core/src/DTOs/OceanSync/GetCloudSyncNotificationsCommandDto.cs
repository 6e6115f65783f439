/*
 * Notifications query payload; Newtonsoft.Json omits CreatedAfter from serialized output entirely
 * when it is null.
 */
using Newtonsoft.Json;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class GetCloudSyncNotificationsCommandDto : BaseSyncDataTransferObject
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? CreatedAfter { get; set; }

        public GetCloudSyncNotificationsCommandDto() : base()
        {
        }
    }
}
