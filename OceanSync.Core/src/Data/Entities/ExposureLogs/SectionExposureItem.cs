namespace OceanSync.Core.Data.Entities.ExposureLogs;

/// <summary>
/// A row of the SectionExposure table of an exposure-log file.
/// </summary>
public class SectionExposureItem
{
    public Guid SectionExposureID { get; set; }
    public Guid SectionID { get; set; }
    public int ExposureRowNum { get; set; }
    public DateTime ExposureDateTime { get; set; }
    public string ExposureTag { get; set; }
    public byte[] ExposureNote { get; set; }
    public byte[] WaveformPNG { get; set; }
}
