/*
 * Holds one measurement entry of a session: its list position, name, title, screen mode, data
 * bytes, descriptive fields and a reference back to the owning SessionMeas. It does not implement
 * IEntity and has no soft-delete or sync fields; SessionMeas.Clone copies entries through Clone
 * below.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

public class SessionMeasChild
{
	public SessionMeasChild()
	{
	}

	[OmitFromHash]
	public Guid Id { get; set; }
	[OmitFromHash]
	public Guid SessionMeasID { get; set; }
	[Column(TypeName = "DATETIME")]
	public DateTime? LastModifiedDateTime { get; set; }
	public int? ListOrder { get; set; }
	public string MeasName { get; set; }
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
	/// JsonIgnore keeps System.Text.Json from following the back-reference, which would otherwise
	/// lead from the child to its session and back into that session's child list.
	/// </summary>
	[System.Text.Json.Serialization.JsonIgnore]
	[OmitFromHash]
	public SessionMeas SessionMeas { get; set; }

	/// <summary>
	/// The copy still refers to the source's SessionMeas until the caller reassigns it, as
	/// SessionMeas.Clone does, and it keeps sharing the Data array.
	/// </summary>
	public SessionMeasChild Clone()
	{
		var clone = this.MemberwiseClone() as SessionMeasChild;
		clone.Id = Guid.NewGuid();
		// no child classes for MC
		return clone;
	}
}
