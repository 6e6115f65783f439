/*
 * Describes one tube record attached to a generator through GeneratorId. Its data properties carry
 * Tube-prefixed column names, its filtration values are optional, and it holds the sync
 * bookkeeping fields. Clone yields a shallow copy under a new key that stays under the same
 * generator.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

/// <summary>
/// X-ray tube kept under a generator.
/// </summary>
public class Tube : IEntity
{
	public Tube()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	[OmitFromHash]
	public Guid GeneratorId { get; set; }
	[ColumnName("TubeControlNum")]
	public string ControlNum { get; set; }
	/// <summary>
	/// IsActive and IncludeInReports are nullable here, so a missing value stays distinct from
	/// false, unlike Facility's non-nullable IsActive.
	/// </summary>
	[ColumnName("TubeIsActive")]
	public bool? IsActive { get; set; }
	[ColumnName("TubeName")]
	public string Name { get; set; }
	[ColumnName("TubeManufacturer")]
	public string Manufacturer { get; set; }
	[ColumnName("TubeSerialNum")]
	public string SerialNum { get; set; }
	[ColumnName("TubeUsage")]
	public string Usage { get; set; }
	/// <summary>
	/// The filtration values are nullable doubles, so an unset value is null rather than 0.0.
	/// </summary>
	[ColumnName("TubeTotalInherentFiltration")]
	public double? TotalInherentFiltration { get; set; }
	[ColumnName("TubeComprPaddleEquivThickMMAl")]
	public double? ComprPaddleEquivThickMMAl { get; set; }
	[ColumnName("TubeInsertType")]
	public string InsertType { get; set; }
	[ColumnName("TubeIncludeInReports")]
	public bool? IncludeInReports { get; set; }
	[ColumnName("TubeFreeText1")]
	public string FreeText1 { get; set; }
	[ColumnName("TubeFreeText2")]
	public string FreeText2 { get; set; }
	[ColumnName("TubeFreeText3")]
	public string FreeText3 { get; set; }
	[ColumnName("TubeFreeText4")]
	public string FreeText4 { get; set; }
	/// <summary>
	/// RegistrationNum is the only property in this class with an explicit NVARCHAR(64) store type.
	/// </summary>
	[ColumnName("TubeRegistrationNum")]
	[Column(TypeName = "NVARCHAR(64)")]
	public string RegistrationNum { get; set; }
	[OmitFromHash]
	public int? RowVersion { get; set; }
	[OmitFromHash]
	public Guid? OwnerId { get; set; }
	[ColumnName("TubeDeletedState")]
	public int? DeletedState { get; set; }
	[ColumnName("TubeDeletedDate")]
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
	public EntityType EntityType => EntityType.Tube;

	public IEntity Clone()
	{
		var clone = this.MemberwiseClone() as IEntity;
		// A new Id with GeneratorId unchanged puts the copy beside the source under the same
		// generator.
		clone.Id = Guid.NewGuid();
		return clone!;
	}
}
