/*
 * Holds one SectionExposureMeas row of an exposure-log file as a plain get/set record with no
 * behaviour.
 */
namespace OceanSync.Core.Data.Entities.ExposureLogs;

/// <summary>
/// A row of the SectionExposureMeas table of an exposure-log file.
/// </summary>
public class SectionExposureMeasItem
{
    public Guid SectionExposureMeasID { get; set; }
    public Guid SectionExposureID { get; set; }
    public int ColumnType { get; set; }
    public Guid SectionMeterProbeID { get; set; }
    /// <summary>
    /// MeasDeviceRef, Meas and MeasErrorCode are nullable, so a row can carry no device reference,
    /// no numeric value or no error code.
    /// </summary>
    public int? MeasDeviceRef { get; set; }
    public Guid ColumnID { get; set; }
    public string ColumnHeader { get; set; }
    public string MeasBeamQuality { get; set; }
    public double? Meas { get; set; }
    public string MeasError { get; set; }
    public int? MeasErrorCode { get; set; }
    public string MeasUnit { get; set; }
    public string MeasText { get; set; }
    public int ColumnIndex { get; set; }
}
