/*
 * Plain data shape for one measurement cell, tying a column's id, header, index and type to a
 * SectionMeterProbeId, with optional value, unit, text and error details.
 */
namespace OceanSync.Core.Model.ExposureLogs;

public class SectionExposureMeasItemCloud
{
    public Guid SectionExposureMeasId { get; set; }
    public int ColumnType { get; set; }
    public Guid SectionMeterProbeId { get; set; }
    public int? MeasDeviceRef { get; set; }
    public Guid ColumnId { get; set; }
    public string ColumnHeader { get; set; }
    public string MeasBeamQuality { get; set; }
    /// <summary>
    /// Nullable, so a missing reading stays distinct from zero.
    /// </summary>
    public double? Meas { get; set; }

    public string MeasError { get; set; }

    public int? MeasErrorCode { get; set; }
    public string MeasUnit { get; set; }
    public string MeasText { get; set; }
    public int ColumnIndex { get; set; }
}
