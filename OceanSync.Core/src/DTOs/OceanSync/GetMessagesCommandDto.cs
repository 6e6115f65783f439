/*
 * Message query payload with count, unread flag and optional category string; a null LastModified
 * is left out of Newtonsoft.Json output rather than written.
 */
using Newtonsoft.Json;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class GetMessagesCommandDto : BaseSyncDataTransferObject
    {
        public int Count { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastModified { get; set; } = null;

        public bool Unread { get; set; } = false;
        public string? Categories { get; set; } = null;

        public GetMessagesCommandDto() : base()
        {
        }
    }
}
