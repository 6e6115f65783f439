/*
 * Tests how OceanNext records swap local ids for cloud ids and back, and two side helpers. The
 * constructor seeds synced rows, which carry a CloudID, and unsynced ones, which do not. Every
 * test opens its own context on the same options. PrepareIDsForNext maps downloaded cloud
 * references to local ids. PrepareIDsForCloud and ToRequestModel map the other way and fail on a
 * reference with no cloud id. The last tests cover culture-independent timestamp text and
 * parent-first folder sorting.
 */
using System.Globalization;
using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Data;
using OceanSync.Core.Data.MyBox;
using OceanSync.Core.Enums;
using OceanSync.Core.Extensions;
using OceanSync.Core.Helpers;
using OceanSync.Core.Model;

namespace OceanSync.Tests;

public class EntityExtensionsTests : IDisposable
{
	private readonly TestDb<OceanNextDbContext> _testDb = new(migrate: false);
	/// <summary>
	/// Kept so each test can open new contexts on the seeded database.
	/// </summary>
	private readonly DbContextOptions<OceanNextDbContext> _options;
	/// <summary>
	/// Owner of the seeded session and template. Records with any other owner are handled as
	/// shared.
	/// </summary>
	private readonly Guid _userId = Guid.NewGuid();
	// local rows (Id) and their cloud ids (CloudID): dept, unsynced dept, room, folder, unsynced folder, session, template
	private readonly Guid _deptId = Guid.NewGuid(), _deptCloudId = Guid.NewGuid(), _unsyncedDeptId = Guid.NewGuid();
	private readonly Guid _roomId = Guid.NewGuid(), _roomCloudId = Guid.NewGuid();
	private readonly Guid _folderId = Guid.NewGuid(), _folderCloudId = Guid.NewGuid(), _unsyncedFolderId = Guid.NewGuid();
	private readonly Guid _sessionId = Guid.NewGuid(), _sessionCloudId = Guid.NewGuid();
	private readonly Guid _templateId = Guid.NewGuid(), _templateCloudId = Guid.NewGuid();

	public EntityExtensionsTests()
	{
		_options = _testDb.Options;
		// The seeding context is disposed, so tests read the rows through fresh contexts rather
		// than these tracked objects.
		using var db = new OceanNextDbContext(_options);
		db.VirtualFolder.Add(new VirtualFolder { Id = VirtualFolders.SharedWithMeFolder, Descr = "shared" });
		db.Dept.Add(new Dept { Id = _deptId, CloudID = _deptCloudId });
		// No CloudID, so nothing that references this dept can be sent to the cloud.
		db.Dept.Add(new Dept { Id = _unsyncedDeptId });
		db.Room.Add(new Room { Id = _roomId, CloudID = _roomCloudId, DepartmentId = _deptId });
		// _unsyncedFolderId on the next line has no CloudID either, and serves as the unmapped
		// folder reference in the cloud-side tests.
		db.MeasFolder.Add(new MeasFolder { Id = _folderId, CloudID = _folderCloudId });
		db.MeasFolder.Add(new MeasFolder { Id = _unsyncedFolderId });
		db.SessionMeas.Add(new SessionMeas { Id = _sessionId, CloudID = _sessionCloudId, RoomId = _roomId, FolderId = Guid.Empty, OwnerId = _userId, SessionMeasChildren = new() });
		db.SessionTemplate.Add(new SessionTemplate { Id = _templateId, CloudID = _templateCloudId, FolderId = Guid.Empty, OwnerId = _userId, SessionTemplateChildren = new() });
		db.SaveChanges();
	}

	public void Dispose()
	{
		_testDb.Dispose();
	}

	[Fact]
	public void PrepareIDsForNext_TakesLocalIds_OrFailsWhileParentMissing()
	{
		using var db = new OceanNextDbContext(_options);

		// as MyBoxService.WriteEntitiesToOceanNext: a clone (new Id) of the downloaded record
		var room = (Room)new Room { CloudID = _roomCloudId, DepartmentId = _deptCloudId }.Clone();
		Assert.True(room.PrepareIDsForNext(db, _userId));
		Assert.Equal((_roomId, _deptId), (room.Id, room.DepartmentId));

		// An unknown CloudID keeps the clone's own Id, but the parent is still mapped.
		var newRoom = (Room)new Room { CloudID = Guid.NewGuid(), DepartmentId = _deptCloudId }.Clone();
		var newId = newRoom.Id;
		Assert.True(((IEntity)newRoom).PrepareIDsForNext(db, _userId));
		Assert.Equal((newId, _deptId), (newRoom.Id, newRoom.DepartmentId));

		// The parent cloud id matches no dept, so the mapping fails.
		var orphan = new Room { CloudID = Guid.NewGuid(), DepartmentId = Guid.NewGuid() };
		Assert.False(((IEntity)orphan).PrepareIDsForNext(db, _userId));

		var session = (SessionMeas)new SessionMeas
		{
			CloudID = _sessionCloudId, OwnerId = _userId, RoomId = _roomCloudId, FolderId = _folderCloudId,
			SessionMeasChildren = new() { new SessionMeasChild { SessionMeasID = _sessionCloudId } }
		}.Clone();
		// The room, the folder and each child's SessionMeasID are all turned into local ids.
		Assert.True(((IEntity)session).PrepareIDsForNext(db, _userId));
		Assert.Equal((_sessionId, _roomId, _folderId), (session.Id, session.RoomId, session.FolderId));
		Assert.Equal(_sessionId, Assert.Single(session.SessionMeasChildren).SessionMeasID);

		// the children follow their session also in a virtual folder or at top level
		foreach (var folder in new[] { VirtualFolders.SharedWithMeFolder, Guid.Empty })
		{
			// The room is Guid.Empty and the folder is either virtual or top level. Neither is
			// mapped, but the child still takes the local session id.
			var placed = new SessionMeas { CloudID = _sessionCloudId, OwnerId = _userId, RoomId = Guid.Empty, FolderId = folder, SessionMeasChildren = new() { new SessionMeasChild { SessionMeasID = _sessionCloudId } } };
			Assert.True(((IEntity)placed).PrepareIDsForNext(db, _userId));
			Assert.Equal(_sessionId, Assert.Single(placed.SessionMeasChildren).SessionMeasID);
		}
	}

	[Fact]
	public void PrepareIDsForNext_SharedRecordsAndShares()
	{
		using var db = new OceanNextDbContext(_options);
		var otherUser = Guid.NewGuid();

		// The owner is not _userId. The room is cleared and the folder set to shared-with-me, even
		// though both referenced rows are synced.
		var session = new SessionMeas { CloudID = Guid.NewGuid(), OwnerId = otherUser, RoomId = _roomCloudId, FolderId = _folderCloudId, SessionMeasChildren = new() };
		Assert.True(((IEntity)session).PrepareIDsForNext(db, _userId));
		Assert.Equal((Guid.Empty, VirtualFolders.SharedWithMeFolder), (session.RoomId, session.FolderId));

		// A folder id that exists nowhere does not fail here, because shared templates are always
		// placed in shared-with-me.
		var template = new SessionTemplate { CloudID = _templateCloudId, OwnerId = otherUser, FolderId = Guid.NewGuid(), SessionTemplateChildren = new() };
		Assert.True(((IEntity)template).PrepareIDsForNext(db, _userId));
		Assert.Equal((_templateId, VirtualFolders.SharedWithMeFolder), (template.Id, template.FolderId));

		var sessionShare = new SharedRow { SharedRowID = _sessionCloudId, SharedRowTableCode = (int)StorageType.MeasComposite, SharedRowUserEMail = "a@b.c" };
		var templateShare = new SharedRow { SharedRowID = _templateCloudId, SharedRowTableCode = (int)StorageType.Template, SharedRowUserEMail = "a@b.c" };
		var folderShare = new SharedRow { SharedRowID = _folderCloudId, SharedRowTableCode = (int)EntityType.MeasFolder };
		// A share returns a mapped copy. Session and template codes map SharedRowID to the local
		// id, the MeasFolder code leaves it as is, and the original share is unchanged.
		var sessionClone = sessionShare.PrepareIDsForNext(db);
		Assert.Equal((_sessionId, "a@b.c"), (sessionClone.SharedRowID, sessionClone.SharedRowUserEMail));
		Assert.Equal(_templateId, templateShare.PrepareIDsForNext(db).SharedRowID);
		Assert.Equal(_folderCloudId, folderShare.PrepareIDsForNext(db).SharedRowID);
		Assert.Equal(_sessionCloudId, sessionShare.SharedRowID);
	}

	[Fact]
	public void ToRequestModel_SendsParentCloudIds_AndRefusesUnsyncedParent()
	{
		using var db = new OceanNextDbContext(_options);
		var fingerprint = Guid.NewGuid();

		var room = new Room { Id = Guid.NewGuid(), DepartmentId = _deptId };
		// The request carries a copy with cloud parent ids, while the room passed in keeps its
		// local DepartmentId.
		var request = room.ToRequestModel(db, fingerprint, 3);
		Assert.Equal((EntityType.Room, fingerprint, 3), (request.EntityType, request.DeviceFingerprint, request.ApiVersion));
		Assert.Equal(_deptCloudId, ((Room)request.Entity).DepartmentId);
		Assert.Equal(_deptId, room.DepartmentId);

		var session = new SessionMeas { Id = Guid.NewGuid(), RoomId = _roomId, FolderId = _folderId, SessionMeasChildren = new() { new SessionMeasChild { SessionMeasID = _sessionId } } };
		var sent = (SessionMeas)session.ToRequestModel(db, fingerprint, 3).Entity;
		Assert.Equal((_roomCloudId, _folderCloudId), (sent.RoomId, sent.FolderId));
		// Children are rewritten to the session's cloud id too.
		Assert.Equal(_sessionCloudId, Assert.Single(sent.SessionMeasChildren).SessionMeasID);

		// virtual folders go out unmapped, an empty parent means top level
		var folder = new MeasFolder { Id = Guid.NewGuid(), ParentFolderId = VirtualFolders.SharedWithMeFolder };
		// A virtual-folder parent is left as is, and Guid.Empty means no parent, so neither one
		// needs a mapping.
		Assert.True(((IEntity)folder).PrepareIDsForCloud(db));
		Assert.Equal(VirtualFolders.SharedWithMeFolder, folder.ParentFolderId);
		Assert.True(((IEntity)new Room { DepartmentId = Guid.Empty }).PrepareIDsForCloud(db));
		Assert.True(((IEntity)new MeasFolder { RoomId = null, ParentFolderId = Guid.Empty }).PrepareIDsForCloud(db));
		Assert.True(((IEntity)new SessionMeas { RoomId = null, FolderId = Guid.Empty, SessionMeasChildren = new() }).PrepareIDsForCloud(db));

		// every reference must be mapped: a synced room does not cover an unsynced folder, nor the reverse
		Assert.False(((IEntity)new MeasFolder { RoomId = _roomId, ParentFolderId = _unsyncedFolderId }).PrepareIDsForCloud(db));
		Assert.False(((IEntity)new SessionMeas { RoomId = _roomId, FolderId = _unsyncedFolderId, SessionMeasChildren = new() }).PrepareIDsForCloud(db));
		Assert.False(((IEntity)new SessionMeas { RoomId = Guid.NewGuid(), FolderId = _folderId, SessionMeasChildren = new() }).PrepareIDsForCloud(db));

		// An unsynced dept and one that does not exist both fail.
		Assert.False(((IEntity)new Room { DepartmentId = _unsyncedDeptId }).PrepareIDsForCloud(db));
		Assert.False(((IEntity)new Room { DepartmentId = Guid.NewGuid() }).PrepareIDsForCloud(db));
		// ToRequestModel throws where PrepareIDsForCloud only returns false.
		Assert.ThrowsAny<Exception>(() => new Room { DepartmentId = _unsyncedDeptId }.ToRequestModel(db, fingerprint, 3));
	}

	[Fact]
	public void TimestampText_KeepsItsLayout_UnderAnotherCalendar()
	{
		var culture = CultureInfo.CurrentCulture;
		// th-TH uses the Thai Buddhist calendar by default, so formatting with the current culture
		// would shift the year.
		CultureInfo.CurrentCulture = new CultureInfo("th-TH");
		try
		{
			var time = new DateTime(2024, 3, 1, 10, 0, 0, 123, DateTimeKind.Utc);
			// The year stays Gregorian, and the 123 ms show as seven fractional digits,
			// ".1230000". The converter on the next line drops the fraction and appends Z.
			Assert.Equal("2024-03-01T10:00:00.1230000", time.ToStringWithMs());
			Assert.Equal("\"2024-03-01T10:00:00Z\"", System.Text.Json.JsonSerializer.Serialize(time, new System.Text.Json.JsonSerializerOptions { Converters = { new OceanDateTimeConverter() } }));
		}
		finally
		{
			// Restored in finally, so a failed assert does not leave other tests running under the
			// Thai culture.
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void SortHierarchical_PutsParentsFirst()
	{
		var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
		// The local variant links parents through ids, the cloud variant through cloudIds. The
		// names A, B and C come from "ABC" by index.
		var cloudIds = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
		// A (under a virtual folder, not in the list) <- B <- C
		MeasFolder Folder(int i, bool fromCloud) => new()
		{
			Id = ids[i], CloudID = cloudIds[i], Name = "ABC"[i].ToString(),
			ParentFolderId = i == 0 ? VirtualFolders.SharedWithMeFolder : fromCloud ? cloudIds[i - 1] : ids[i - 1]
		};
		// children listed before their parents
		var order = new[] { 2, 1, 0 };

		// The input lists C, B, A. Both sorts return A first, although A's parent is a virtual
		// folder outside the list.
		Assert.Equal(new[] { "A", "B", "C" }, order.Select(i => Folder(i, false)).SortHierarchical().Select(x => x.Name));
		Assert.Equal(new[] { "A", "B", "C" }, order.Select(i => Folder(i, true)).SortHierarchicalFromCloud().Select(x => x.Name));
	}
}
