using System;

namespace OceanSync.Core.Data.MyBox;

/// <summary>
/// Cloud user known from trust requests and shares.
/// </summary>
public class CloudUser
{
	public CloudUser()
	{
	}

	public Guid CloudUserId { get; set; }
	public string CloudUserFirstName { get; set; }
	public string CloudUserLastName { get; set; }
	public string CloudUserEmail { get; set; }
	public string CloudUserCompany { get; set; }
	public string CloudUserPhone { get; set; }
	/// <summary>
	/// Column CloudUserTrusted in the Next database, IsTrusted in the queue database.
	/// </summary>
	public bool IsTrusted { get; set; }
}
