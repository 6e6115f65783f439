/*
 * Lets EF Core store a Guid as text: writes go through ToDbString and reads go through ToGuid,
 * both wrapped as expression trees passed to the ValueConverter base.
 */
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System;
using System.Linq.Expressions;

namespace OceanSync.Core.Converters
{
    public class OceanNextGuidConverter : ValueConverter<Guid, string>
    {
        private static readonly Expression<Func<Guid, string>> ConvertToProviderExpression = x => ToDbString(x);
        private static readonly Expression<Func<string, Guid>> ConvertFromProviderExpression = x => ToGuid(x);

        public OceanNextGuidConverter() : base(ConvertToProviderExpression, ConvertFromProviderExpression)
        {
        }

        private static string ToDbString(Guid guid)
        {
            // The lower-case hyphenated form is upper-cased and wrapped in braces, giving 38
            // characters.
            return "{" + guid.ToString().ToUpper() + "}";
        }

        private static Guid ToGuid(string s)
        {
            return new Guid(s);
        }
    }
}
