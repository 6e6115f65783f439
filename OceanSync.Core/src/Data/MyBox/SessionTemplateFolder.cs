/*
 * Describes one session template folder, placed in a tree through ParentFolderId, with the sync
 * bookkeeping fields and a Clone that copies it under a new key.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

/// <summary>
/// Session template folder; a folder with no parent holds Guid.Empty in ParentFolderId.
/// </summary>
public class SessionTemplateFolder : IEntity
{
	public SessionTemplateFolder()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	/// <summary>
	/// ParentFolderId is a non-nullable Guid, and a clone keeps the same value, so the copy lands
	/// in the same parent folder as its source.
	/// </summary>
	[OmitFromHash]
	public Guid ParentFolderId { get; set; }
	[ColumnName("FolderName")]
	public string Name { get; set; }
	public bool? HideDuringQuickCheckDialogs { get; set; }
	[OmitFromHash]
	public int? RowVersion { get; set; }
	[OmitFromHash]
	public Guid? OwnerId { get; set; }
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
	public EntityType EntityType => EntityType.SessionTemplateFolder;

	public IEntity Clone()
	{
		var clone = this.MemberwiseClone() as IEntity;
		// Only Id changes; Name, HideDuringQuickCheckDialogs and the sync fields are copied as
		// they are.
		clone.Id = Guid.NewGuid();
		return clone!;
	}
}
