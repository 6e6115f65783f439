/*
 * Reports whether a string parses as a mail address, returning false for any exception, including
 * on null input.
 */
using System.Net.Mail;

namespace OceanSync.Core.Helper;

public static class Validate
{
    public static bool EmailValidator(string email)
    {
        try
        {
            new MailAddress(email);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
