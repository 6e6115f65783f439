/*
 * User profile response with an id, a team id and nullable contact, locale and company strings.
 * Unlike the command payloads, it does not derive from the sync base type.
 */
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class UserModelResponse
    {
        public Guid Id { get; set; }
        public string? Mail { get; set; }
        public string? DisplayName { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? Phone { get; set; }
        public string? CountryCode { get; set; }
        public string? LanguageCode { get; set; }
        public string? CompanyName { get; set; }
        public string? JobDescription { get; set; }
        public Guid TeamId { get; set; }
    }
}
