/*
 * Holds one Section row of an exposure-log file as a plain get/set record without behaviour.
 * Besides its ids and start time, it keeps the session, facility, department and room details as
 * text, so the row carries them itself and does not point at other rows.
 */
namespace OceanSync.Core.Data.Entities.ExposureLogs;

/// <summary>
/// A row of the Section table of an exposure-log file; property names are the file's column names.
/// </summary>
public class SectionItem
{
    /// <summary>
    /// SectionMeterProbeItem and SectionExposureItem each carry a SectionID of the same type, which
    /// ties their rows to this one.
    /// </summary>
    public Guid SectionID { get; set; }
    public Guid UserID { get; set; }
    public DateTime StartDateTime { get; set; }
    public string AppType { get; set; }
    public string AppVersion { get; set; }
    public string SessionName { get; set; }
    public string SessionPageName { get; set; }
    /// <summary>
    /// Latitude and longitude are nullable floats, so a section may have no location.
    /// </summary>
    public float? LocationLat { get; set; }
    public float? LocationLong { get; set; }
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
