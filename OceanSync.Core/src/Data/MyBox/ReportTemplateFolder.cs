/*
 * Holds one folder for report templates with a name, a parent link, soft-delete fields and sync
 * bookkeeping; it mirrors MeasFolder but has no room link.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

public class ReportTemplateFolder : IEntity
{
	public ReportTemplateFolder()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	[OmitFromHash]
	public Guid ParentFolderId { get; set; }
	[ColumnName("FolderName")]
	public string Name { get; set; }
	[OmitFromHash]
	public int? RowVersion { get; set; }
	[OmitFromHash]
	public Guid? OwnerId { get; set; }
	/// <summary>
	/// The ColumnName values FolderName, FolderDeletedState and FolderDeletedDate are the same ones
	/// MeasFolder uses.
	/// </summary>
	[ColumnName("FolderDeletedState")]
	public int? DeletedState { get; set; }
	[ColumnName("FolderDeletedDate")]
	[Column(TypeName = "DATETIME")]
	public DateTime? DeletedDateTime { get; set; }
	public bool BlockSync { get; set; }
	[OmitFromHash]
	public string Hash { get; set; }
	[OmitFromHash]
	public Guid? CloudID { get; set; }
	[OmitFromHash]
	public bool Dirty { get; set; }
	[OmitFromHash]
	public int SyncedIndex { get; set; }
	[OmitFromHash]
	public int SharedIndex { get; set; }
	[OmitFromHash]
	public EntityType EntityType => EntityType.ReportTemplateFolder;

	/// <summary>
	/// Only Id changes; ParentFolderId, OwnerId and CloudID come over from the source unchanged.
	/// </summary>
	public IEntity Clone()
	{
		var clone = this.MemberwiseClone() as IEntity;
		clone.Id = Guid.NewGuid();
		return clone!;
	}
}
