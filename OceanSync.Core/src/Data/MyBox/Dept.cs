/*
 * Holds a department entity for sync. Attributes on each property decide whether it enters the
 * content hash (OmitFromHash) and the column name it is sorted by there (ColumnName). Clone copies
 * the whole record under a fresh Id.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

/// <summary>
/// Department under a facility.
/// </summary>
public class Dept : IEntity
{
	public Dept()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	[OmitFromHash]
	public Guid FacilityId { get; set; }
	/// <summary>
	/// Without OmitFromHash, a property's ColumnName sets where it falls in the content hash's
	/// order.
	/// </summary>
	[ColumnName("DeptControlNum")]
	public string ControlNum { get; set; }
	[ColumnName("DeptName")]
	public string Name { get; set; }
	[ColumnName("DeptIsActive")]
	public bool IsActive { get; set; }
	[ColumnName("DeptFreeText1")]
	public string FreeText1 { get; set; }
	[ColumnName("DeptFreeText2")]
	public string FreeText2 { get; set; }
	[ColumnName("DeptFreeText3")]
	public string FreeText3 { get; set; }
	[ColumnName("DeptFreeText4")]
	public string FreeText4 { get; set; }
	[OmitFromHash]
	public int? RowVersion { get; set; }
	[OmitFromHash]
	public Guid? OwnerId { get; set; }
	[ColumnName("DeptDeletedState")]
	public int? DeletedState { get; set; }
	[ColumnName("DeptDeletedDate")]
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
	/// <summary>
	/// EntityType is computed and always returns Dept, so it has no setter and nothing to store.
	/// </summary>
	[OmitFromHash]
	public EntityType EntityType => EntityType.Dept;

	/// <summary>
	/// Clone uses MemberwiseClone, which makes a shallow copy. Every field, including CloudID,
	/// OwnerId, Hash, Dirty and both indexes, is copied as is, and only Id is replaced with
	/// Guid.NewGuid(). A clone of a Dept with Id A therefore keeps A's CloudID but gets a new Id B.
	/// </summary>
	public IEntity Clone()
	{
		var clone = this.MemberwiseClone() as IEntity;
		clone.Id = Guid.NewGuid();
		return clone!;
	}
}
