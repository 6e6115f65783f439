using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace OceanSync.Core.Converters
{
    /// <summary>
    /// Nullable variant for optional ids. Reading treats blank text as no id.
    /// </summary>
    public class OceanNextNullableGuidConverter : ValueConverter<Guid?, string>
    {
        public OceanNextNullableGuidConverter() : base(
              v => v == null ? DBNull.Value.ToString() : v.ToString().ToUpper(),
              v => string.IsNullOrWhiteSpace(v) ? default(Guid?) : Guid.Parse(v)
        )
        {
        }
    }
}
