namespace OceanSync.DesktopApp.Models;

/// <summary>
///     Represents a local user
/// </summary>
public class LocalUser
{
    /// <summary>
    ///     Gets or sets the user id.
    /// </summary>
    public string UserId { get; set; }

    /// <summary>
    ///     Gets or sets the name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    ///     Gets or sets the email.
    /// </summary>
    public string Email { get; set; }

    /// <summary>
    ///     Gets or sets the given name.
    /// </summary>
    public string GivenName { get; set; }

    /// <summary>
    ///     Gets or sets the family name.
    /// </summary>
    public string FamilyName { get; set; }

    /// <summary>
    ///     Gets or sets the company name.
    /// </summary>
    public string CompanyName { get; set; }

    /// <summary>
    ///     Gets or sets the phone number.
    /// </summary>
    public string Phone { get; set; }

    /// <summary>
    ///     Gets or sets the country code.
    /// </summary>
    public string CountryCode { get; set; }

    /// <summary>
    ///     Gets or sets the language code.
    /// </summary>
    public string LanguageCode { get; set; }

    /// <summary>
    ///     Gets or sets the job description.
    /// </summary>
    public string JobDescription { get; set; }

    /// <summary>
    ///     Gets or sets the team id.
    /// </summary>
    public Guid TeamId { get; set; }

    /// <summary>
    ///     Gets or sets the access token.
    /// </summary>
    public string AccessToken { get; set; }

    /// <summary>
    ///     Gets or sets the groups.
    /// </summary>
    public List<string> Groups { get; set; }

    /// <summary>
    ///     Gets or sets the categories.
    /// </summary>
    public List<string> Categories { get; set; }

    /// <summary>
    ///     Gets or sets the access token valid to.
    /// </summary>
    public DateTime AccessTokenValidTo { get; set; }
}
