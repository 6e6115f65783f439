/*
 * Plain data holder pairing a TrustedUserId and a UserId with email, first and last name, an
 * IsTrusted flag, and UpdatedAt and UpdatedIndex values.
 */
namespace OceanSync.Core.Model
{
    public class TrustedUserModel
    {
        public Guid TrustedUserId { get; set; }
        public string TrustedEmail { get; set; }
        public string TrustedFirstName { get; set; }
        public string TrustedLastName { get; set; }
        public Guid UserId { get; set; }
        public bool IsTrusted { get; set; }
        public DateTime UpdatedAt { get; set; }
        public int UpdatedIndex { get; set; }
    }
}
