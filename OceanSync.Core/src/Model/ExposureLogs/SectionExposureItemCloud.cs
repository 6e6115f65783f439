/*
 * Plain data shape for one exposure row: its id, row number, timestamp, tag, raw note and waveform
 * bytes, and its child measurements and attachments.
 */
namespace OceanSync.Core.Model.ExposureLogs;

public class SectionExposureItemCloud
{
    public Guid SectionExposureId { get; set; }
    /// <summary>
    /// Neither list has an initializer, so both stay null until they are assigned.
    /// </summary>
    public List<SectionExposureMeasItemCloud> SectionExposureMeasItem { get; set; }
    public List<SectionExposureAttachItemCloud> SectionExposureAttachItem { get; set; }

    public int ExposureRowNum { get; set; }
    public DateTime ExposureDateTime { get; set; }
    public string ExposureTag { get; set; }
    public byte[] ExposureNote { get; set; }
    public byte[] WaveformPNG { get; set; }
}
