/*
 * Describes one facility record, used as a row of the queue database's Facility set, with an
 * EntityType of Facility and a Clone that copies it under a new key. Most data properties carry a
 * Facility-prefixed ColumnName. The key, owner and sync bookkeeping fields carry OmitFromHash
 * instead.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

/// <summary>
/// Facility, the top of the facility, department and room tree.
/// </summary>
public class Facility : IEntity
{
	public Facility()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	[ColumnName("FacilityControlNum")]
	public string ControlNum { get; set; }
	[ColumnName("FacilityName")]
	public string Name { get; set; }
	[ColumnName("FacilityAddress1")]
	public string Address1 { get; set; }
	[ColumnName("FacilityAddress2")]
	public string Address2 { get; set; }
	[ColumnName("FacilityCity")]
	public string City { get; set; }
	[ColumnName("FacilityProvince")]
	public string Province { get; set; }
	[ColumnName("FacilityPostalCode")]
	public string PostalCode { get; set; }
	[ColumnName("FacilityCountry")]
	public string Country { get; set; }
	[ColumnName("FacilityContactPerson")]
	public string ContactPerson { get; set; }
	[ColumnName("FacilityEmail")]
	public string Email { get; set; }
	[ColumnName("FacilityPhone")]
	public string Phone { get; set; }
	[ColumnName("FacilityMobilePhone")]
	public string MobilePhone { get; set; }
	[ColumnName("FacilityFax")]
	public string Fax { get; set; }
	[ColumnName("FacilityIsActive")]
	public bool IsActive { get; set; }
	[ColumnName("FacilityFreeText1")]
	public string FreeText1 { get; set; }
	[ColumnName("FacilityFreeText2")]
	public string FreeText2 { get; set; }
	[ColumnName("FacilityFreeText3")]
	public string FreeText3 { get; set; }
	[ColumnName("FacilityFreeText4")]
	public string FreeText4 { get; set; }
	/// <summary>
	/// The standard Column attribute fixes the store type at NVARCHAR(64), unlike the other text
	/// properties, which keep the model's defaults.
	/// </summary>
	[ColumnName("FacilityRegistrationNum")]
	[Column(TypeName = "NVARCHAR(64)")]
	public string RegistrationNum { get; set; }
	[OmitFromHash]
	public int? RowVersion { get; set; }
	[OmitFromHash]
	public Guid? OwnerId { get; set; }
	[ColumnName("FacilityDeletedState")]
	public int? DeletedState { get; set; }
	[ColumnName("FacilityDeletedDate")]
	[Column(TypeName = "DATETIME")]
	public DateTime? DeletedDateTime { get; set; }
	/// <summary>
	/// BlockSync is the only sync-related property here without OmitFromHash.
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
	public EntityType EntityType => EntityType.Facility;

	public IEntity Clone()
	{
		// MemberwiseClone makes a shallow copy, so every value, including CloudID, Hash,
		// RowVersion and Dirty, carries over unchanged. The cast cannot yield null, because the
		// copy has this runtime type, which implements IEntity.
		var clone = this.MemberwiseClone() as IEntity;
		// A fresh key keeps the copy from colliding with the source's Id when both are stored.
		clone.Id = Guid.NewGuid();
		return clone!;
	}
}
