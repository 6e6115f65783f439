/*
 * Holds one SectionMeterProbe row of an exposure-log file as a plain get/set record. The Item
 * properties describe the device and the Module properties describe a module, each with its own
 * versions, serial number and calibration data.
 */
namespace OceanSync.Core.Data.Entities.ExposureLogs;

/// <summary>
/// A row of the SectionMeterProbe table of an exposure-log file.
/// </summary>
public class SectionMeterProbeItem
{
    public Guid SectionMeterProbeID { get; set; }
    public Guid SectionID { get; set; }
    public int? ItemDeviceRef { get; set; }
    public string ItemName { get; set; }
    public string ItemType { get; set; }
    public string ItemModel { get; set; }
    public string ItemFirmwareVersion { get; set; }
    public string ItemHardwareVersion { get; set; }
    public string ItemSerialNum { get; set; }
    /// <summary>
    /// The calibration dates may be null, while ItemLicenseLevel cannot be and is 0 on a new
    /// instance.
    /// </summary>
    public DateTime? ItemCalDate { get; set; }
    public string ItemCalLab { get; set; }
    public int ItemLicenseLevel { get; set; }
    public string ModuleType { get; set; }
    public string ModuleModel { get; set; }
    public string ModuleName { get; set; }
    public string ModuleFirmwareVersion { get; set; }
    public string ModuleHardwareVersion { get; set; }
    public string ModuleSerialNum { get; set; }
    public DateTime? ModuleCalDate { get; set; }
    public string ModuleCalLab { get; set; }
}
