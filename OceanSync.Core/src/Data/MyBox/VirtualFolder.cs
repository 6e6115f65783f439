using System;

namespace OceanSync.Core.Data.MyBox;

/// <summary>
/// Fixed folder of the Next database; its Id is the same locally and in the cloud.
/// </summary>
public class VirtualFolder
{
	public VirtualFolder()
	{
	}

	public Guid Id { get; set; }
	public string Descr { get; set; }
	public bool BlockSync { get; set; }
}
