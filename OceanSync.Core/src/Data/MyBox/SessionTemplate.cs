/*
 * Holds one session template record: its binary Data and GIFScreenshot payloads, the folder it
 * sits in through FolderId, and its list of SessionTemplateChild entries. Clone produces a
 * template under a new key and rebuilds its child list from per-child clones, so changes to the
 * copy's list leave the source untouched.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

/// <summary>
/// Session template kept in a template folder, with its entries in SessionTemplateChildren.
/// </summary>
public class SessionTemplate : IEntity
{
	public SessionTemplate()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	[ColumnName("SessionTemplateName")]
	public string Name { get; set; }
	public string Title { get; set; }
	public bool? FormerSimpleDoc { get; set; }
	public int? FormerMeasScreenMode { get; set; }
	public int DataVersion { get; set; }
	[Column(TypeName = "DATETIME")]
	public DateTime? LastModifiedDateTime { get; set; }
	/// <summary>
	/// Data and GIFScreenshot are arrays, so a clone shares the same array instances with its
	/// source rather than copies of the bytes.
	/// </summary>
	public byte[] Data { get; set; }
	public byte[] GIFScreenshot { get; set; }
	public string ControlNum { get; set; }
	[IsUTF16]
	public string Descr { get; set; }
	public string Version { get; set; }
	public string FreeText1Label { get; set; }
	public string FreeText1 { get; set; }
	public string FreeText2Label { get; set; }
	public string FreeText2 { get; set; }
	public string FreeText3Label { get; set; }
	public string FreeText3 { get; set; }
	public string FreeText4Label { get; set; }
	public string FreeText4 { get; set; }
	public int? Protected { get; set; }
	public bool? HideDuringQuickCheckDialogs { get; set; }
	public bool? TemplateEditingDisabled { get; set; }
	[OmitFromHash]
	public Guid? FolderId { get; set; }
	[OmitFromHash]
	public List<SessionTemplateChild> SessionTemplateChildren { get; set; }
	[OmitFromHash]
	public string CloudShareMessage { get; set; }
	[OmitFromHash]
	public string CloudShareComment { get; set; }
	[OmitFromHash]
	public DateTime? CloudShareDateTime { get; set; }
	[OmitFromHash]
	public int? RowVersion { get; set; }
	[OmitFromHash]
	public Guid? OwnerId { get; set; }
	[ColumnName("SessionTemplateDeletedState")]
	public int? DeletedState { get; set; }
	[ColumnName("SessionTemplateDeletedDate")]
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
	public EntityType EntityType => EntityType.SessionTemplate;

	public IEntity Clone()
	{
		// The cast to SessionTemplate gives access to SessionTemplateChildren on the copy; it
		// cannot be null, since the copy has this exact type.
		var clone = this.MemberwiseClone() as SessionTemplate;
		clone.Id = Guid.NewGuid();
		// children get new ids too and point at the clone
		clone.SessionTemplateChildren = new();
		// MemberwiseClone left the copy pointing at the source's list, hence the fresh list
		// assigned above. When the source has no list, the clone still gets an empty one, never
		// null.
		if (this.SessionTemplateChildren == null)
			return clone;
		foreach (var tc in this.SessionTemplateChildren)
		{
			// For a template with two children, the result holds two new child objects, while the
			// source's list keeps its original two.
			var childClone = tc.Clone();
			childClone.SessionTemplate = clone;
			clone.SessionTemplateChildren.Add(childClone);
		}
		return clone;
	}
}
