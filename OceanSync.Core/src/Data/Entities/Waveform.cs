namespace OceanSync.Core.Data.Entities;

/// <summary>
/// The waveform image of one exposure, queued for upload.
/// </summary>
public class Waveform
{
    public int Id { get; set; }
    public Guid UserId { get; set; }
    public Guid SectionId { get; set; }
    public Guid ExposureId { get; set; }
    public byte[] WaveformPNG { get; set; }
}
