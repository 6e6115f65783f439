/*
 * Holds one report template: its name, a default flag, the template bytes with their data version
 * and modification time, a folder link, soft-delete fields and sync bookkeeping. Clone copies it
 * under a new Id.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

public class ReportTemplate : IEntity
{
	public ReportTemplate()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	[OmitFromHash]
	public Guid? FolderId { get; set; }
	[ColumnName("ReportTemplateName")]
	public string Name { get; set; }
	[ColumnName("ReportTemplateDefault")]
	public bool Default { get; set; }
	[ColumnName("ReportTemplateData")]
	public byte[] Data { get; set; }
	[Column(TypeName = "DATETIME")]
	public DateTime? LastModifiedDateTime { get; set; }
	public int DataVersion { get; set; }
	[OmitFromHash]
	public int? RowVersion { get; set; }
	[OmitFromHash]
	public Guid? OwnerId { get; set; }
	[ColumnName("ReportTemplateDeletedState")]
	public int? DeletedState { get; set; }
	[ColumnName("ReportTemplateDeletedDate")]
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
	public EntityType EntityType => EntityType.ReportTemplate;

	/// <summary>
	/// The copy is shallow, so the clone's Data refers to the same byte array as the source;
	/// writing into that array changes both templates, while assigning a new array to one does not.
	/// Default is copied as well.
	/// </summary>
	public IEntity Clone()
	{
		var clone = this.MemberwiseClone() as IEntity;
		clone.Id = Guid.NewGuid();
		return clone!;
	}
}
