/*
 * Meter record as the cloud returns it. It adds a type id, product category and created/updated
 * timestamps to the identifying and version fields, and lists connected devices as ConnectedProbes
 * rather than ConnectedMeters as in MeterModel.
 */
using System;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.Cloud;

public class MeterModelResponseDTO
{
    public Guid UserId { get; set; }
    public string SerialNumber { get; set; }
    public string TypeId { get; set; }
    public string ProductCategory { get; set; }
    public string Model { get; set; }
    public string DisplayName { get; set; }
    public DateTime LastUpdatedAt { get; set; }
    public DateTime CreatedAt { get; set; }
    public string ProductVersion { get; set; }
    public string FirmwareVersion { get; set; }
    public string SystemVersion { get; set; }
    public int SoftwareLicense { get; set; }
    public List<BeamQuality> BeamQualities { get; set; }
    public List<string> ConnectedProbes { get; set; }
}
