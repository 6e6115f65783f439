/*
 * Checks that OceanNextEntityStorage, given a Dept that marks an already stored live row as
 * deleted, updates that row and reports its DeletedState before and after the write.
 */
using Microsoft.Extensions.Logging.Abstractions;
using OceanSync.Core.Data;
using OceanSync.Core.Data.DbContextFactory;
using OceanSync.Core.Data.MyBox;
using OceanSync.DesktopApp.Models;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.Services;

namespace OceanSync.Tests;

public class EntityStorageTests
{
	[Fact]
	public async Task PulledDelete_OverStoredLiveEntity_ReportsDeletedStateBeforeAndAfter()
	{
		using var testDb = new TestDb<OceanNextDbContext>(migrate: false);
		var id = Guid.NewGuid();
		using (var db = testDb.Create())
		{
			db.Dept.Add(new Dept { Id = id, DeletedState = 0 });
			db.SaveChanges();
		}
		var auth = Fake<IAuthService>.Create().Returns(nameof(IAuthService.GetLocalUser), _ => new LocalUser { UserId = Guid.NewGuid().ToString() });
		var storage = new OceanNextEntityStorage(NullLogger<OceanNextEntityStorage>.Instance, auth.Object, new OceanNextDbContextFactory(testDb.Options));

		var updated = await storage.WriteEntityAsync(new Dept { Id = id, DeletedState = 1 });

		Assert.Equal((id, 0, 1), (updated.EntityId, updated.DeletedStateBefore, updated.DeletedStateAfter));
		using var check = testDb.Create();
		// One Dept row remains, so the write replaced the seeded row instead of adding a second
		// one with the same id.
		Assert.Equal(1, Assert.Single(check.Dept).DeletedState);
	}
}
