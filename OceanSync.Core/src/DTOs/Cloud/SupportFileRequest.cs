/*
 * Uploads a support file. Newtonsoft writes the bytes as base64 and omits UserId and Username when
 * they are null.
 */
using Newtonsoft.Json;
using System;

namespace OceanSync.Core.DTOs.Cloud;

public class SupportFileRequest
{
    public byte[] SourceFile { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Guid? UserId { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Username { get; set; }
}
