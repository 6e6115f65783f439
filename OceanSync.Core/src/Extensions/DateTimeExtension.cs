using System.Globalization;

namespace OceanSync.Core.Extensions;

public static class DateTimeExtension
{
    public static string ToStringWithMs(this DateTime dateTime)
    {
        // Seven fraction digits keep full tick precision with no time zone marker, e.g.
        // 2024-01-05T09:03:07.1234567, whatever the current culture's calendar and separators.
        return dateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);
    }
}
