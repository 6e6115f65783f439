/*
 * Holds one measurement session together with its list of SessionMeasChild entries. The session
 * keeps facility, department and room details as flat text and Guid properties next to its own
 * title, inspector, signature, report and free-text fields, plus data and screenshot bytes and the
 * usual soft-delete and sync fields. Clone makes a shallow copy with a new Id and then rebuilds
 * the child list, so that each child is a separate copy whose SessionMeas back-reference points at
 * the new session.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using OceanSync.Core.Data.MyBox.Attributes;
using OceanSync.Core.Enums;

namespace OceanSync.Core.Data.MyBox;

public class SessionMeas : IEntity
{
	public SessionMeas()
	{
	}

	/// <summary>
	/// These facility, department and room properties carry no ColumnName or OmitFromHash mark,
	/// unlike the fields of the Room class.
	/// </summary>
	public Guid? FacilityId { get; set; }
	public string FacilityControlNum { get; set; }
	public string FacilityName { get; set; }
	public string FacilityAddress1 { get; set; }
	public string FacilityAddress2 { get; set; }
	public string FacilityCity { get; set; }
	public string FacilityProvince { get; set; }
	public string FacilityPostalCode { get; set; }
	public string FacilityCountry { get; set; }
	public string FacilityContactPerson { get; set; }
	public string FacilityEMail { get; set; }
	public string FacilityPhone { get; set; }
	public string FacilityMobilePhone { get; set; }
	public string FacilityFax { get; set; }
	public string FacilityFreeText1Label { get; set; }
	public string FacilityFreeText2Label { get; set; }
	public string FacilityFreeText3Label { get; set; }
	public string FacilityFreeText4Label { get; set; }
	public string FacilityFreeText1 { get; set; }
	public string FacilityFreeText2 { get; set; }
	public string FacilityFreeText3 { get; set; }
	public string FacilityFreeText4 { get; set; }
	public Guid? DeptId { get; set; }
	public string DeptControlNum { get; set; }
	public string DeptName { get; set; }
	public string DeptFreeText1Label { get; set; }
	public string DeptFreeText2Label { get; set; }
	public string DeptFreeText3Label { get; set; }
	public string DeptFreeText4Label { get; set; }
	public string DeptFreeText1 { get; set; }
	public string DeptFreeText2 { get; set; }
	public string DeptFreeText3 { get; set; }
	public string DeptFreeText4 { get; set; }
	public string RoomControlNum { get; set; }
	public string RoomName { get; set; }
	public string RoomFreeText1Label { get; set; }
	public string RoomFreeText2Label { get; set; }
	public string RoomFreeText3Label { get; set; }
	public string RoomFreeText4Label { get; set; }
	public string RoomFreeText1 { get; set; }
	public string RoomFreeText2 { get; set; }
	public string RoomFreeText3 { get; set; }
	public string RoomFreeText4 { get; set; }
	[OmitFromHash]
	public Guid? RoomId { get; set; }
	[OmitFromHash]
	public Guid Id { get; set; }
	[ColumnName("SessionName")]
	public string Name { get; set; }
	public string Title { get; set; }
	public bool? FormerSimpleDoc { get; set; }
	public int? FormerMeasScreenMode { get; set; }
	/// <summary>
	/// DataVersion and LastModifiedDateTime are nullable here, while SessionMeasChild declares
	/// DataVersion as a plain int.
	/// </summary>
	public int? DataVersion { get; set; }
	[Column(TypeName = "DATETIME")]
	public DateTime? LastModifiedDateTime { get; set; }
	public string Inspector { get; set; }
	public string InspectorCompany { get; set; }
	public string InspectorEmail { get; set; }
	public bool? Signed { get; set; }
	/// <summary>
	/// Data and GIFScreenshot are arrays, so Clone leaves the copy sharing them with the source.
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
	public bool? RequiredSignatureIsMissing { get; set; }
	public string GeneratorSummary { get; set; }
	public string TubeSummary { get; set; }
	[OmitFromHash]
	public Guid? FolderId { get; set; }
	public int? DisplayDocType { get; set; }
	/// <summary>
	/// The child list is marked OmitFromHash and may be null; Clone treats null as having no
	/// children.
	/// </summary>
	[OmitFromHash]
	public List<SessionMeasChild> SessionMeasChildren { get; set; }
	[OmitFromHash]
	public string CloudShareMessage { get; set; }
	[OmitFromHash]
	public string CloudShareComment { get; set; }
	[OmitFromHash]
	public DateTime? CloudShareDateTime { get; set; }
	[ColumnName("ReportNum")]
	[Column(TypeName = "NVARCHAR(20)")]
	public string ReportNum { get; set; }
	[ColumnName("InspectorLicenseNum")]
	[Column(TypeName = "NVARCHAR(20)")]
	public string InspectorLicenseNum { get; set; }
	[ColumnName("InspectorRegistrationNum")]
	[Column(TypeName = "NVARCHAR(20)")]
	public string InspectorRegistrationNum { get; set; }
	[ColumnName("InspectorCompanyRegistrationNum")]
	[Column(TypeName = "NVARCHAR(20)")]
	public string InspectorCompanyRegistrationNum { get; set; }
	[ColumnName("SignatureState")]
	public int? SignatureState { get; set; }
	[ColumnName("ExpectedSignatureIsMissing")]
	public bool? ExpectedSignatureIsMissing { get; set; }
	[OmitFromHash]
	public int? RowVersion { get; set; }
	[OmitFromHash]
	public Guid? OwnerId { get; set; }
	[ColumnName("SessionMeasDeletedState")]
	public int? DeletedState { get; set; }
	[ColumnName("SessionMeasDeletedDate")]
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
	public EntityType EntityType => EntityType.SessionMeas;

	public IEntity Clone()
	{
		// The cast targets SessionMeas rather than IEntity because the child list has to be
		// reached through the typed reference.
		var clone = this.MemberwiseClone() as SessionMeas;
		clone.Id = Guid.NewGuid();
		// clone child MCs too (IMPORTANT: Id is set to a new id inside Clone())
		clone.SessionMeasChildren = new();
		// Returning here still leaves the clone with an empty list rather than null.
		if (this.SessionMeasChildren == null)
			return clone;
		foreach (var mc in this.SessionMeasChildren)
		{
			// Each child gets its own new Id from SessionMeasChild.Clone and is then pointed at
			// the clone; for example, a session with three children yields a clone holding three
			// new child objects, none of them shared with the source.
			var childClone = mc.Clone();
			childClone.SessionMeas = clone;
			clone.SessionMeasChildren.Add(childClone);
		}
		return clone;
	}
}
