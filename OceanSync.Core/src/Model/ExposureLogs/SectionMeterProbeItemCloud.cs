/*
 * Data shape for one meter or probe used in a session. It holds name, type, model, firmware,
 * hardware, serial number and calibration details for the item, and a parallel set of the same
 * details for its module.
 */
namespace OceanSync.Core.Model.ExposureLogs;

public class SectionMeterProbeItemCloud
{
    public Guid SectionMeterProbeId { get; set; }
    public int? ItemDeviceRef { get; set; }
    public string ItemName { get; set; }
    public string ItemType { get; set; }
    public string ItemModel { get; set; }
    public string ItemFirmwareVersion { get; set; }
    public string ItemHardwareVersion { get; set; }
    public string ItemSerialNum { get; set; }
    /// <summary>
    /// Calibration dates are nullable, so an unknown date stays null instead of becoming
    /// DateTime.MinValue.
    /// </summary>
    public DateTime? ItemCalDate { get; set; } = null;
    public string ItemCalLab { get; set; }
    /// <summary>
    /// This is a non-nullable int, so it reads 0 if it is never set.
    /// </summary>
    public int ItemLicenseLevel { get; set; }

    public string ModuleType { get; set; }
    public string ModuleModel { get; set; }
    public string ModuleName { get; set; }
    public string ModuleFirmwareVersion { get; set; }
    public string ModuleHardwareVersion { get; set; }
    public string ModuleSerialNum { get; set; }
    public DateTime? ModuleCalDate { get; set; } = null;
    public string ModuleCalLab { get; set; }
}
