/*
 * Pins down how HashHelper hashes a record. The first test rebuilds the exact SHA-256 input for a
 * session. The second shows which changes move the digest and which leave it alone.
 */
using System.Security.Cryptography;
using System.Text;
using OceanSync.Core.Data.MyBox;
using OceanSync.DesktopApp.Helper;

namespace OceanSync.Tests;

public class EntityHashTests
{
	// as OceanNextEntityStorage and MyBoxService hash a record
	private static string Hash(IEntity entity)
	{
		// Values go in through AddValue, the digest is read with CalculateHash, and the helper is
		// disposed after.
		using var hash = new HashHelper();
		hash.AddValue(entity);
		return hash.CalculateHash();
	}

	[Fact]
	public void Hash_WritesValuesInColumnNameOrder_WithUtf16Text_AndSkipsEmptyValues()
	{
		var session = new SessionMeas { Name = "a", ReportNum = "b", Title = "T", Descr = "d", Version = "", CloudID = Guid.NewGuid(), SessionMeasChildren = new() };

		// columns BlockSync, Descr, ReportNum, SessionName (Name), Title
		var expected = Encoding.UTF8.GetBytes("F").Concat(Encoding.Unicode.GetBytes("d")).Concat(Encoding.UTF8.GetBytes("baT")).ToArray();
		// Descr's text enters as UTF-16 and the other columns as UTF-8. The empty Version, the
		// random CloudID and the empty child list add no bytes, and the digest is compared as
		// lowercase hex.
		Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(expected)), Hash(session));
	}

	[Fact]
	public void Hash_FollowsHashedContent_AndChildrenInListOrder()
	{
		SessionMeasChild Child(int order, string name) => new() { Id = Guid.NewGuid(), ListOrder = order, MeasName = name };
		SessionMeas Session(params SessionMeasChild[] children) => new()
		{
			Id = Guid.NewGuid(), Name = "S", Title = "T", LastModifiedDateTime = new DateTime(2024, 5, 1, 12, 0, 0), DataVersion = 3, SessionMeasChildren = children.ToList(),
		};
		var original = Hash(Session(Child(1, "x"), Child(2, "y")));

		var same = Session(Child(2, "y"), Child(1, "x"));
		same.CloudID = Guid.NewGuid();
		same.Dirty = true;
		same.RoomId = Guid.NewGuid();
		same.Hash = original;
		// Ids, CloudID, Dirty, RoomId and the stored Hash all differ here, and the children sit in
		// reverse list position with the same ListOrder, yet the digest is unchanged.
		Assert.Equal(original, Hash(same));

		var renamed = Session(Child(1, "x"), Child(2, "y"));
		renamed.Name = "S2";
		Assert.NotEqual(original, Hash(renamed));
		// Swapping which name carries which ListOrder changes the digest, so children count by
		// ListOrder and name together.
		Assert.NotEqual(original, Hash(Session(Child(2, "x"), Child(1, "y"))));
		Assert.NotEqual(original, Hash(Session(Child(1, "x"), Child(2, "z"))));
	}
}
