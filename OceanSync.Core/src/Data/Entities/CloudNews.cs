namespace OceanSync.Core.Data.Entities;

/// <summary>
/// A news post as the cloud sends it and as the local cache keeps it.
/// </summary>
public class CloudNews
{
    public int Id { get; set; }
    public DateTime DateTime { get; set; }
    public string Subject { get; set; }
    public string Body { get; set; }
    public DateTime LastModified { get; set; }
}
