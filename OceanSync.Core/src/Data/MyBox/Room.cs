/*
 * Holds one room: a control number, name, active flag, four free-text values, an inspection date
 * and interval, a department link, soft-delete fields and sync bookkeeping. Clone copies it under
 * a new Id and resets nothing else.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

public class Room : IEntity
{
	public Room()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	[OmitFromHash]
	public Guid DepartmentId { get; set; }
	[ColumnName("RoomControlNum")]
	public string ControlNum { get; set; }
	[ColumnName("RoomName")]
	public string Name { get; set; }
	[ColumnName("RoomIsActive")]
	public bool IsActive { get; set; }
	[ColumnName("RoomFreeText1")]
	public string FreeText1 { get; set; }
	[ColumnName("RoomFreeText2")]
	public string FreeText2 { get; set; }
	[ColumnName("RoomFreeText3")]
	public string FreeText3 { get; set; }
	[ColumnName("RoomFreeText4")]
	public string FreeText4 { get; set; }
	/// <summary>
	/// The next inspection date and the interval in months are both nullable and set independently;
	/// nothing in this class derives one from the other.
	/// </summary>
	[ColumnName("RoomNextInspectionDate")]
	[Column(TypeName = "DATETIME")]
	public DateTime? NextInspectionDate { get; set; }
	[ColumnName("RoomInspectionIntervalMonths")]
	public int? InspectionIntervalMonths { get; set; }
	[OmitFromHash]
	public int? RowVersion { get; set; }
	[OmitFromHash]
	public Guid? OwnerId { get; set; }
	[ColumnName("RoomDeletedState")]
	public int? DeletedState { get; set; }
	/// <summary>
	/// This column name ends in DeletedDateTime, where the other classes here use DeletedDate.
	/// </summary>
	[ColumnName("RoomDeletedDateTime")]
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
	public EntityType EntityType => EntityType.Room;

	/// <summary>
	/// DepartmentId is copied as is, so the clone belongs to the same department.
	/// </summary>
	public IEntity Clone()
	{
		var clone = this.MemberwiseClone() as IEntity;
		clone.Id = Guid.NewGuid();
		return clone!;
	}
}
