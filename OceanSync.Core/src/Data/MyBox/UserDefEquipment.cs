/*
 * Describes one user-defined equipment record, hung under a parent through a single ParentId that
 * carries no parent type. It has UserDefEquipment-prefixed column names, an integer Visibility and
 * the sync bookkeeping fields. Clone returns a shallow copy under a new key.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

/// <summary>
/// User-defined equipment; ParentId names a room, generator, tube or other equipment.
/// </summary>
public class UserDefEquipment : IEntity
{
	public UserDefEquipment()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	/// <summary>
	/// ParentId is a non-nullable Guid, so an unset parent reads as Guid.Empty rather than null.
	/// </summary>
	[OmitFromHash]
	public Guid ParentId { get; set; }
	[ColumnName("UserDefEquipmentName")]
	public string Name { get; set; }
	[ColumnName("UserDefEquipmentType")]
	public string Type { get; set; }
	[ColumnName("UserDefEquipmentManufacturer")]
	public string Manufacturer { get; set; }
	[ColumnName("UserDefEquipmentSerialNum")]
	public string SerialNum { get; set; }
	[ColumnName("UserDefEquipmentIsActive")]
	public bool? IsActive { get; set; }
	[ColumnName("UserDefEquipmentControlNum")]
	public string ControlNum { get; set; }
	[ColumnName("UserDefEquipmentInclInReports")]
	public bool? InclInReports { get; set; }
	[ColumnName("UserDefEquipmentFreeText1")]
	public string FreeText1 { get; set; }
	[ColumnName("UserDefEquipmentFreeText2")]
	public string FreeText2 { get; set; }
	[ColumnName("UserDefEquipmentFreeText3")]
	public string FreeText3 { get; set; }
	[ColumnName("UserDefEquipmentFreeText4")]
	public string FreeText4 { get; set; }
	[ColumnName("UserDefEquipmentModel")]
	public string Model { get; set; }
	[ColumnName("UserDefEquipmentVisibility")]
	public int? Visibility { get; set; }
	/// <summary>
	/// RegistrationNum gets an explicit NVARCHAR(64) store type through the standard Column
	/// attribute.
	/// </summary>
	[ColumnName("UserDefEquipmentRegistrationNum")]
	[Column(TypeName = "NVARCHAR(64)")]
	public string RegistrationNum { get; set; }
	[OmitFromHash]
	public int? RowVersion { get; set; }
	[OmitFromHash]
	public Guid? OwnerId { get; set; }
	[ColumnName("UserDefEquipmentDeletedState")]
	public int? DeletedState { get; set; }
	[ColumnName("UserDefEquipmentDeletedDate")]
	[Column(TypeName = "DATETIME")]
	public DateTime? DeletedDateTime { get; set; }
	/// <summary>
	/// BlockSync, unlike the other sync fields below, carries no OmitFromHash mark.
	/// </summary>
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
	public EntityType EntityType => EntityType.UserDefEquipment;

	public IEntity Clone()
	{
		var clone = this.MemberwiseClone() as IEntity;
		// Only Id is replaced. The copy keeps ParentId and so sits under the same parent, and it
		// shares CloudID and Hash with the source until something changes them.
		clone.Id = Guid.NewGuid();
		return clone!;
	}
}
