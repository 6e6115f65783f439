/*
 * Migrates a fresh queue database and checks that each stored kind survives a write and a read
 * from a new context. The IEntity kinds go through RoundTrip with one property of their own.
 * SharedRow, CloudUser and SyncManifest are written and read directly with their key columns.
 */
using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Data.MyBox;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Enums;

namespace OceanSync.Tests;

public class OceanNextQueueDbContextTests
{
	[Fact]
	public void Migrate_ThenEveryKindRoundTrips()
	{
		// fails with PendingModelChangesWarning if the model differs from the snapshot
		using var testDb = new TestDb<OceanNextQueueDbContext>();
		var options = testDb.Options;
		// Each call checks Id and Name for its kind, found by CloudID; the optional check covers a
		// column that kind adds.
		RoundTrip(options, new Facility { RegistrationNum = "F-1" }, x => Assert.Equal("F-1", x.RegistrationNum));
		RoundTrip(options, new Dept { FacilityId = Guid.NewGuid() });
		RoundTrip(options, new Room { NextInspectionDate = new DateTime(2030, 1, 2) }, x => Assert.Equal(new DateTime(2030, 1, 2), x.NextInspectionDate));
		RoundTrip(options, new Generator { MaxkVp = "150" }, x => Assert.Equal("150", x.MaxkVp));
		RoundTrip(options, new Tube { TotalInherentFiltration = 2.5 }, x => Assert.Equal(2.5, x.TotalInherentFiltration));
		RoundTrip(options, new UserDefEquipment { ParentId = Guid.NewGuid(), Visibility = 3 }, x => Assert.Equal(3, x.Visibility));
		RoundTrip(options, new MeasFolder { RoomId = Guid.NewGuid() });
		RoundTrip(options, new ReportTemplate { Data = new byte[] { 1, 2 } }, x => Assert.Equal(new byte[] { 1, 2 }, x.Data));
		RoundTrip(options, new ReportTemplateFolder { ParentFolderId = Guid.NewGuid() });
		RoundTrip(options, new SessionTemplateFolder { HideDuringQuickCheckDialogs = true }, x => Assert.True(x.HideDuringQuickCheckDialogs));
		// The child list is saved with the parent and comes back with it, so Single on the read
		// parent sees the one child.
		RoundTrip(options,
			new SessionMeas { CloudShareComment = "shared", ReportNum = "R-1", SessionMeasChildren = new() { new SessionMeasChild { Id = Guid.NewGuid(), MeasName = "m" } } },
			x =>
			{
				Assert.Equal("shared", x.CloudShareComment);
				Assert.Equal("m", Assert.Single(x.SessionMeasChildren).MeasName);
			});
		RoundTrip(options,
			new SessionTemplate { CloudShareComment = "shared", Protected = 1, SessionTemplateChildren = new() { new SessionTemplateChild { Id = Guid.NewGuid(), TemplateName = "t" } } },
			x =>
			{
				Assert.Equal("shared", x.CloudShareComment);
				Assert.Equal("t", Assert.Single(x.SessionTemplateChildren).TemplateName);
			});

		var rowId = Guid.NewGuid();
		var userId = Guid.NewGuid();
		using (var db = new OceanNextQueueDbContext(options))
		{
			// SharedRowCloudUserID holds the id of the CloudUser added next; both are saved in one
			// SaveChanges.
			db.SharedRow.Add(new SharedRow { SharedRowID = rowId, SharedRowTableCode = 12, SharedRowUserEMail = "a@b.c", SharedRowCloudUserID = userId, SharedRowShareStatus = MyBoxShareStatusCode.Success });
			db.CloudUser.Add(new CloudUser { CloudUserId = userId, CloudUserEmail = "a@b.c", IsTrusted = true });
			// int.MinValue checks that an extreme index is stored unchanged.
			db.SyncManifest.Add(new SyncManifest { EntityType = EntityType.SharedRow, SyncedIndex = int.MinValue, SharedIndex = 4, SyncedIndexV2 = 5 });
			db.SaveChanges();
		}
		// A second context reads the rows, so the values come from the database and not from
		// tracked objects.
		using (var db = new OceanNextQueueDbContext(options))
		{
			var share = db.SharedRow.Single();
			Assert.Equal((rowId, 12, "a@b.c", userId, MyBoxShareStatusCode.Success),
				(share.SharedRowID, share.SharedRowTableCode, share.SharedRowUserEMail, share.SharedRowCloudUserID, share.SharedRowShareStatus));
			Assert.True(db.CloudUser.Single(x => x.CloudUserId == userId).IsTrusted);
			var manifest = db.SyncManifest.Single(x => x.EntityType == EntityType.SharedRow);
			Assert.Equal((int.MinValue, 4, 5), (manifest.SyncedIndex, manifest.SharedIndex, manifest.SyncedIndexV2));
		}
	}

	// writes the entity with new ids and a name, then reads it back by CloudID from a fresh context
	private static void RoundTrip<T>(DbContextOptions<OceanNextQueueDbContext> options, T entity, Action<T> check = null) where T : class, IEntity
	{
		// Fresh ids on every call keep calls from clashing, and Name is the type name so each
		// read-back can be matched to its kind.
		entity.Id = Guid.NewGuid();
		entity.CloudID = Guid.NewGuid();
		entity.Name = typeof(T).Name;
		using (var db = new OceanNextQueueDbContext(options))
		{
			db.Add(entity);
			db.SaveChanges();
		}
		using (var db = new OceanNextQueueDbContext(options))
		{
			// Single throws unless exactly one row of that kind has this CloudID.
			var read = db.Set<T>().Single(x => x.CloudID == entity.CloudID);
			Assert.Equal((entity.Id, typeof(T).Name), (read.Id, read.Name));
			// The per-kind check runs on the read copy, after the common checks.
			check?.Invoke(read);
		}
	}
}
