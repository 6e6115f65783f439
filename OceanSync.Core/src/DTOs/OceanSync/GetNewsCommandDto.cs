/*
 * News query payload whose optional LastModified is dropped from Newtonsoft.Json output when null.
 */
using System;
using Newtonsoft.Json;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class GetNewsCommandDto : BaseSyncDataTransferObject
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastModified { get; set; } = null;

        public GetNewsCommandDto() : base()
        {
        }
    }
}
