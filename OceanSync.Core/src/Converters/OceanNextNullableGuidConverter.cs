/*
 * Converts nullable Guids to strings for the database and back, passing both helpers to the EF
 * Core base class as static expression trees.
 */
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System;
using System.Linq.Expressions;

namespace OceanSync.Core.Converters
{

    public class OceanNextNullableGuidConverter : ValueConverter<Guid?, string>
    {
        private static readonly Expression<Func<Guid?, string>> ConvertToProviderExpression = x => ToDbString(x);
        private static readonly Expression<Func<string, Guid?>> ConvertFromProviderExpression = x => ToGuid(x);

        public OceanNextNullableGuidConverter() : base(ConvertToProviderExpression, ConvertFromProviderExpression)
        {
        }

        private static string? ToDbString(Guid? guid)
        {
            // A value is written in the default hyphenated layout, uppercased and wrapped in
            // braces, for example {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}.
            return "{" + (guid.HasValue ? guid.GetValueOrDefault().ToString().ToUpper() : null) + "}";
        }

        private static Guid? ToGuid(string? s)
        {
            // Null or empty text reads back as null; other text goes to the Guid constructor,
            // which accepts the braced form and throws FormatException if it cannot parse the
            // text.
            if (string.IsNullOrEmpty(s))
                return null;
            else
                return new Guid(s);
        }
    }
}
