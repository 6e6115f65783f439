/*
 * Checks that both Guid converters write a Guid as braced uppercase text and read that text back
 * to the same Guid.
 */
using OceanSync.Core.Converters;

namespace OceanSync.Tests;

public class GuidConverterTests
{
	[Fact]
	public void StoredText_IsBracedUpperCase_AndReadsBack()
	{
		var guid = Guid.Parse("0a1b2c3d-4e5f-6071-8293-a4b5c6d7e8f9");
		const string text = "{0A1B2C3D-4E5F-6071-8293-A4B5C6D7E8F9}";
		var converter = new OceanNextGuidConverter();
		var nullable = new OceanNextNullableGuidConverter();

		Assert.Equal(text, converter.ConvertToProvider(guid));
		Assert.Equal(guid, converter.ConvertFromProvider(text));
		Assert.Equal(text, nullable.ConvertToProvider(guid));
		Assert.Equal(guid, nullable.ConvertFromProvider(text));
	}
}
