using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace OceanSync.Core.Converters
{
    /// <summary>
    /// Stores a Guid as uppercase hyphenated text, so 0f8fad5b-d9cb-469f-a165-70867728950e is
    /// written as 0F8FAD5B-D9CB-469F-A165-70867728950E.
    /// </summary>
    public class OceanNextGuidConverter : ValueConverter<Guid, string>
    {
        public OceanNextGuidConverter() : base(
            v => v.ToString().ToUpper(),
            v => Guid.Parse(v)
        )
        {

        }
    }
}
