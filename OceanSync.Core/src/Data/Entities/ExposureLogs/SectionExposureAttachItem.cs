namespace OceanSync.Core.Data.Entities.ExposureLogs;

/// <summary>
/// A row of the SectionExposureAttach table of an exposure-log file.
/// </summary>
public class SectionExposureAttachItem
{
    public Guid SectionExposureAttachID { get; set; }
    public Guid SectionExposureID { get; set; }
    public string FileName { get; set; }
    public byte[] ExposureAttachment { get; set; }
}
