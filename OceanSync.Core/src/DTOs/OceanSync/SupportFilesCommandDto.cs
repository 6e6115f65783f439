/*
 * Support-files command payload; UserId and Username are left out of Newtonsoft.Json output when
 * null, while SupportZipFile has no such attribute.
 */
using Newtonsoft.Json;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class SupportFilesCommandDto : BaseSyncDataTransferObject
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UserId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? Username { get; set; }
        public string? SupportZipFile { get; set; }

        public SupportFilesCommandDto() : base()
        {
        }
    }
}
