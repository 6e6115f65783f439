using System;
using OceanSync.Core.DTOs.OceanNext.Responses;

namespace OceanSync.Core.Data.MyBox;

/// <summary>
/// Share of one record with one user; keyed by SharedRowID, SharedRowTableCode and
/// SharedRowUserEMail.
/// </summary>
public class SharedRow
{
	public SharedRow()
	{
	}

	public Guid SharedRowID { get; set; }
	public int SharedRowTableCode { get; set; }
	public string SharedRowUserEMail { get; set; }
	public Guid SharedRowCloudUserID { get; set; }
	public MyBoxShareStatusCode SharedRowShareStatus { get; set; }
	public DateTime? SharedRowShareDateTime { get; set; }
	public DateTime? SharedRowLastSyncDateTime { get; set; }
	public string SharedRowMessage { get; set; }
	public string SharedRowComment { get; set; }
	public bool SharedRowEntityDeleted { get; set; }
	/// <summary>
	/// Cloud sync index of the share; not stored.
	/// </summary>
	public int SharedRowSharedIndex { get; set; }
}
