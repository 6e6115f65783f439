/*
 * Plain holder for Azure AD B2C sign-in settings: client and tenant identifiers, redirect URI,
 * authorities, password-reset value and scope, all settable strings.
 */
namespace OceanSync.Models
{
    public class AzureAdB2C
    {
        public string ClientId { get; set; }
        public string TenantId { get; set; }
        public string RedirectUri { get; set; }
        public string B2CAuthority { get; set; }
        public string B2CROPCAuthority { get; set; }
        public string PasswordReset { get; set; }
        public string Scope { get; set; }
    }
}
