/*
 * Turns a string into a 64-character uppercase hexadecimal SHA-256 digest of its UTF-8 bytes, with
 * BitConverter's dashes removed.
 */
using System.Security.Cryptography;
using System.Text;

namespace OceanSync.Core.Helper;

public static class SimpleHashHelper
{
    public static string GetStringSha256Hash(string input)
    {
        // Null and empty input give an empty string rather than a digest.
        if (String.IsNullOrEmpty(input))
            return String.Empty;

        var bytes = Encoding.UTF8.GetBytes(input);
        var hashedBytes = SHA256.HashData(bytes); 
        var withDashes = BitConverter.ToString(hashedBytes);
        return withDashes.Replace("-", String.Empty);
    }
}
