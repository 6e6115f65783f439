/*
 * Holds one attachment's file name and raw bytes, keyed by a Guid.
 */
namespace OceanSync.Core.Model.ExposureLogs;

public class SectionExposureAttachItemCloud
{
    public Guid SectionExposureAttachId { get; set; }
    public string FileName { get; set; }
    public byte[] ExposureAttachment { get; set; }
}
