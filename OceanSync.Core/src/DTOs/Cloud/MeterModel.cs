/*
 * Meter record sent to the cloud: model, serial number, firmware and system versions, licence,
 * display name, beam qualities, connected meters and owning user.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.Cloud;

public class MeterModel
{
    public string Model { get; set; }
    public List<BeamQuality> BeamQualities { get; set; }
    public Guid UserId { get; set; }
    public string ProductVersion { get; set; }
    public string FirmwareVersion { get; set; }
    public string SerialNumber { get; set; }
    public string SystemVersion { get; set; }
    public string DisplayName { get; set; }
    public int SoftwareLicense { get; set; }
    public List<string> ConnectedMeters { get; set; }
    /// <summary>
    /// Newtonsoft leaves LastUsed out of the JSON when it is null; CalibrationDueDate has no such
    /// setting and is written as null.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? LastUsed { get; set; }
    public DateTime? CalibrationDueDate { get; set; }
}
