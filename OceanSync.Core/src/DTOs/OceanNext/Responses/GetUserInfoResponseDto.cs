/*
 * User profile reply: display, first and last name, email and company, plus per-group service
 * availability in ServiceInfo.
 */
namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class GetUserInfoResponseDto: BaseCommandResponseDto
    {
        public string DisplayName { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Email { get; set; }
        public string Company { get; set; }
        public ServiceInfo ServiceInfo { get; set; }
    }
}
