/*
 * System.Text.Json converter for DateTime that writes UTC with whole seconds and a trailing Z, and
 * reads with DateTime.Parse.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace OceanSync.Core.Model;

public class OceanDateTimeConverter : JsonConverter<DateTime>
{
    public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        return DateTime.Parse(reader.GetString());
    }

    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
    {
        // For example, a local time of 10:15:30.5 at UTC+2 is written as "…T08:15:30Z"; the
        // fractional seconds are dropped.
        writer.WriteStringValue(value.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ssZ", CultureInfo.InvariantCulture));
    }
}
