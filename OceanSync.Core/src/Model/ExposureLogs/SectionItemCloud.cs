/*
 * Top-level data shape for one recorded session, with no logic. It holds the section and user ids,
 * the probe and exposure child lists, the start time, app and session identifiers, an optional
 * location, and flat facility, department and room fields kept as strings. The child lists have no
 * initializer and start out null.
 */
namespace OceanSync.Core.Model.ExposureLogs;

public class SectionItemCloud
{
    public Guid SectionId { get; set; }
    public Guid UserId { get; set; }
    public List<SectionMeterProbeItemCloud> SectionMeterProbeItems { get; set; }
    public List<SectionExposureItemCloud> SectionExposureItems { get; set; }

    /// <summary>
    /// This is a non-nullable DateTime, so it holds DateTime.MinValue if it is never set.
    /// </summary>
    public DateTime StartDateTime { get; set; }
    public string AppType { get; set; }
    public string AppVersion { get; set; }
    public string SessionName { get; set; }
    public string SessionPageName { get; set; }
    /// <summary>
    /// These explicit null initializers match the default for float?, so latitude and longitude
    /// stay null unless a location is assigned.
    /// </summary>
    public float? LocationLat { get; set; } = null;
    public float? LocationLong { get; set; } = null;

    public string TemplateView { get; set; }
    public string SessionUserControlNum { get; set; }
    public string SessionUserVersion { get; set; }
    public string SessionPageControlNum { get; set; }
    public string SessionPageUserVersion { get; set; }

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
    public string DeptControlNum { get; set; }
    public string DeptName { get; set; }
    public string RoomControlNum { get; set; }
    public string RoomName { get; set; }
}
