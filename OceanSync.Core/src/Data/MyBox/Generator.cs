/*
 * Describes one generator row as a flat record: its identity, a room link, descriptive strings,
 * soft-delete fields and sync bookkeeping such as Hash, CloudID, Dirty and the two indexes. Most
 * data properties carry a ColumnName mark and the bookkeeping ones an OmitFromHash mark, and a few
 * fix their database column type through Column. Clone returns a shallow copy that differs from
 * the source only in Id.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

public class Generator : IEntity
{
	public Generator()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	[OmitFromHash]
	public Guid RoomId { get; set; }
	[ColumnName("GeneratorControlNum")]
	public string ControlNum { get; set; }
	[ColumnName("GeneratorIsActive")]
	public bool IsActive { get; set; }
	[ColumnName("GeneratorModel")]
	public string Model { get; set; }
	[ColumnName("GeneratorManufacturer")]
	public string Manufacturer { get; set; }
	[ColumnName("GeneratorWaveformType")]
	public string WaveformType { get; set; }
	[ColumnName("GeneratorName")]
	public string Name { get; set; }
	[ColumnName("GeneratorSerialNum")]
	public string SerialNum { get; set; }
	[ColumnName("GeneratorIncludeInReports")]
	public bool IncludeInReports { get; set; }
	[ColumnName("GeneratorFreeText1")]
	public string FreeText1 { get; set; }
	[ColumnName("GeneratorFreeText2")]
	public string FreeText2 { get; set; }
	[ColumnName("GeneratorFreeText3")]
	public string FreeText3 { get; set; }
	[ColumnName("GeneratorFreeText4")]
	public string FreeText4 { get; set; }
	[ColumnName("GeneratorRegistrationNum")]
	[Column(TypeName = "NVARCHAR(64)")]
	public string RegistrationNum { get; set; }
	[ColumnName("GeneratorUsepurpose")]
	[Column(TypeName = "NVARCHAR(100)")]
	public string Usepurpose { get; set; }
	/// <summary>
	/// Manufacture and installation dates, like the kVp and mA limits below, are held as text in
	/// 20-character columns rather than as DateTime or numeric types, so this class does no date or
	/// number parsing.
	/// </summary>
	[ColumnName("GeneratorDateOfManufacture")]
	[Column(TypeName = "NVARCHAR(20)")]
	public string DateOfManufacture { get; set; }
	[ColumnName("GeneratorDateOfInstallation")]
	[Column(TypeName = "NVARCHAR(20)")]
	public string DateOfInstallation { get; set; }
	[ColumnName("GeneratorMaxkVp")]
	[Column(TypeName = "NVARCHAR(20)")]
	public string MaxkVp { get; set; }
	[ColumnName("GeneratorMaxmA")]
	[Column(TypeName = "NVARCHAR(20)")]
	public string MaxmA { get; set; }
	[OmitFromHash]
	public int? RowVersion { get; set; }
	[OmitFromHash]
	public Guid? OwnerId { get; set; }
	[ColumnName("GeneratorDeletedState")]
	public int? DeletedState { get; set; }
	[ColumnName("GeneratorDeletedDate")]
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
	public EntityType EntityType => EntityType.Generator;

	/// <summary>
	/// MemberwiseClone copies every field, so RowVersion, OwnerId, CloudID, Hash, Dirty and the
	/// indexes carry over unchanged and only Id gets a fresh Guid. The cast cannot yield null
	/// because the copy has this class's own type.
	/// </summary>
	public IEntity Clone()
	{
		var clone = this.MemberwiseClone() as IEntity;
		clone.Id = Guid.NewGuid();
		return clone!;
	}
}
