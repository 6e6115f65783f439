namespace OceanSync.Core.Data.MyBox;

/// <summary>
/// Schema version rows of the Next database; the highest Version is the current one.
/// </summary>
public class CurrentVersion
{
	public CurrentVersion()
	{
	}

	public int Version { get; set; }
}
