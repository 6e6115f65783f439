/*
 * Describes one entry of a session template, with its own Data payload, ListOrder and labels. It
 * is linked to its parent both by SessionTemplateId and by the SessionTemplate reference. Clone
 * returns a shallow copy under a new Id.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

/// <summary>
/// Single entry inside a session template; not an IEntity.
/// </summary>
public class SessionTemplateChild
{
	public SessionTemplateChild()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	[OmitFromHash]
	public Guid SessionTemplateId { get; set; }
	[Column(TypeName = "DATETIME")]
	public DateTime? LastModifiedDateTime { get; set; }
	public int? ListOrder { get; set; }
	public string TemplateName { get; set; }
	public string Title { get; set; }
	public int? MeasScreenMode { get; set; }
	public byte[] Data { get; set; }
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
	public int DataVersion { get; set; }
	/// <summary>
	/// JsonIgnore keeps System.Text.Json from following the back-reference to the parent, whose
	/// child list points back here.
	/// </summary>
	[System.Text.Json.Serialization.JsonIgnore]
	[OmitFromHash]
	public SessionTemplate SessionTemplate { get; set; }

	public SessionTemplateChild Clone()
	{
		// The copy still references the source's parent until the caller reassigns
		// SessionTemplate, as SessionTemplate.Clone does.
		var clone = this.MemberwiseClone() as SessionTemplateChild;
		clone.Id = Guid.NewGuid();
		return clone;
	}
}
