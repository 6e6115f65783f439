/*
 * Seeds a small record tree in a test database and runs BlockChecker.CreateCheckerAndIndexEntities
 * on it. Each test then compares the ids kept for each entity type. The rows are picked so that
 * every kind of drop appears: a record blocked itself, one under a blocked ancestor, and one whose
 * parent was dropped.
 */
using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Data;
using OceanSync.Core.Data.MyBox;
using OceanSync.DesktopApp.Models.Helpers;

namespace OceanSync.Tests;

// BlockChecker keeps what OceanNextEntityStorage.GetAllDirty may send: records not blocked whose
// parents are kept too.
public class BlockCheckerTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new class instance for every test, so each test gets its own database and no
	/// shared rows.
	/// </summary>
	private readonly TestDb<OceanNextDbContext> _testDb = new(migrate: false);
	private readonly OceanNextDbContext _db;

	public BlockCheckerTests()
	{
		_db = _testDb.Create();
	}

	public void Dispose()
	{
		// The context is disposed first, then the database it was created from.
		_db.Dispose();
		_testDb.Dispose();
	}

	/// <summary>
	/// Returns count fresh ids. The trailing comments name each one by its position.
	/// </summary>
	private static Guid[] G(int count) => Enumerable.Range(0, count).Select(_ => Guid.NewGuid()).ToArray();

	/// <summary>
	/// Both sides are sorted, so the order of the checker's output does not matter, while a missing
	/// or repeated id still fails.
	/// </summary>
	private static void Same(IEnumerable<Guid> expected, IEnumerable<IEntity> kept) =>
		Assert.Equal(expected.Order(), kept.Select(x => x.Id).Order());

	[Fact]
	public async Task Locations_AreKept_OnlyUnderAnUnblockedChain()
	{
		// Expected drops: dept[2] under facBlocked, room[1] under blocked dept[1], room[2]
		// blocked, gen[1] in room[2], and tube[1] on gen[1].
		var (fac, facBlocked) = (Guid.NewGuid(), Guid.NewGuid());
		var dept = G(3); // kept, blocked, under blocked facility
		var room = G(3); // kept, under blocked dept, blocked
		var gen = G(2); // in kept room, in blocked room
		var tube = G(2); // on kept generator, on dropped generator
		// ude[3] is not blocked itself but is dropped because its parent ude[2] is. ude[4] hangs
		// on a tube, so a kept tube is enough to keep it.
		var ude = G(5); // in room, child of [0], blocked child of [0], child of blocked [2], on tube
		_db.AddRange(new Facility { Id = fac }, new Facility { Id = facBlocked, BlockSync = true },
			new Dept { Id = dept[0], FacilityId = fac }, new Dept { Id = dept[1], FacilityId = fac, BlockSync = true }, new Dept { Id = dept[2], FacilityId = facBlocked },
			new Room { Id = room[0], DepartmentId = dept[0] }, new Room { Id = room[1], DepartmentId = dept[1] }, new Room { Id = room[2], DepartmentId = dept[0], BlockSync = true },
			new Generator { Id = gen[0], RoomId = room[0] }, new Generator { Id = gen[1], RoomId = room[2] },
			new Tube { Id = tube[0], GeneratorId = gen[0] }, new Tube { Id = tube[1], GeneratorId = gen[1] },
			new UserDefEquipment { Id = ude[0], ParentId = room[0] }, new UserDefEquipment { Id = ude[1], ParentId = ude[0] },
			new UserDefEquipment { Id = ude[2], ParentId = ude[0], BlockSync = true }, new UserDefEquipment { Id = ude[3], ParentId = ude[2] },
			new UserDefEquipment { Id = ude[4], ParentId = tube[0] });
		await _db.SaveChangesAsync();

		var checker = await BlockChecker.CreateCheckerAndIndexEntities(_db);

		Same(new[] { fac }, checker.Facilities);
		Same(new[] { dept[0] }, checker.Departments);
		Same(new[] { room[0] }, checker.Rooms);
		Same(new[] { gen[0] }, checker.Generators);
		Same(new[] { tube[0] }, checker.Tubes);
		// The kept equipment is ude[0] in room[0], ude[1] under ude[0], and ude[4] on tube[0].
		Same(new[] { ude[0], ude[1], ude[4] }, checker.UserDefEquipments);
	}

	[Fact]
	public async Task FolderContent_IsKept_UnderAnyKeptParent_OrAtTheRoot()
	{
		// ParentFolderId Guid.Empty marks a root folder. inBlockedVirtual is dropped because its
		// virtual folder is blocked.
		var (virtualFolder, blockedVirtualFolder) = (Guid.NewGuid(), Guid.NewGuid());
		var folder = G(5); // root, [0]>[1]>[2], blocked under root, under blocked [3]
		var inBlockedVirtual = Guid.NewGuid();
		// session[5] names a room that exists in no table, yet it is kept because its folder
		// folder[0] is kept.
		var session = G(6); // in [2], in dropped [4], in virtual folder, at root, blocked at root, room dropped but folder kept
		// templateFolder[1] sets no parent. It is dropped for its own BlockSync, and template[1]
		// inside it goes with it.
		var templateFolder = G(2); // in virtual folder, blocked root
		var template = G(3); // in [0], in blocked folder, at root
		var report = G(2); // in virtual folder, in blocked virtual folder
		_db.AddRange(new VirtualFolder { Id = virtualFolder }, new VirtualFolder { Id = blockedVirtualFolder, BlockSync = true });
		_db.AddRange(new MeasFolder { Id = folder[0], ParentFolderId = Guid.Empty }, new MeasFolder { Id = folder[1], ParentFolderId = folder[0] },
			new MeasFolder { Id = folder[2], ParentFolderId = folder[1] }, new MeasFolder { Id = folder[3], ParentFolderId = folder[0], BlockSync = true },
			new MeasFolder { Id = folder[4], ParentFolderId = folder[3] }, new MeasFolder { Id = inBlockedVirtual, ParentFolderId = blockedVirtualFolder },
			Session(session[0], folder[2]), Session(session[1], folder[4]), Session(session[2], virtualFolder), Session(session[3], Guid.Empty),
			Session(session[4], Guid.Empty, blocked: true), Session(session[5], folder[0], room: Guid.NewGuid()),
			new SessionTemplateFolder { Id = templateFolder[0], ParentFolderId = virtualFolder }, new SessionTemplateFolder { Id = templateFolder[1], BlockSync = true },
			new SessionTemplate { Id = template[0], FolderId = templateFolder[0], SessionTemplateChildren = new() },
			new SessionTemplate { Id = template[1], FolderId = templateFolder[1], SessionTemplateChildren = new() },
			new SessionTemplate { Id = template[2], FolderId = Guid.Empty, SessionTemplateChildren = new() },
			new ReportTemplate { Id = report[0], FolderId = virtualFolder }, new ReportTemplate { Id = report[1], FolderId = blockedVirtualFolder });
		await _db.SaveChangesAsync();

		var checker = await BlockChecker.CreateCheckerAndIndexEntities(_db);

		// Only one virtual folder is expected, so the ids are compared directly instead of through
		// Same.
		Assert.Equal(new[] { virtualFolder }, checker.VirtualFolders.Select(x => x.Id));
		// folder[..3] is folder[0] to folder[2], the unblocked chain. folder[3] is blocked and
		// folder[4] lies under it.
		Same(folder[..3], checker.MeasFolders);
		Same(new[] { session[0], session[2], session[3], session[5] }, checker.SessionMeas);
		Same(new[] { templateFolder[0] }, checker.SessionTemplateFolders);
		Same(new[] { template[0], template[2] }, checker.SessionTemplates);
		Same(new[] { report[0] }, checker.ReportTemplates);
	}

	/// <summary>
	/// room defaults to Guid.Empty, so only session[5] names a room.
	/// </summary>
	private static SessionMeas Session(Guid id, Guid folder, bool blocked = false, Guid room = default) =>
		new() { Id = id, FolderId = folder, RoomId = room, BlockSync = blocked, SessionMeasChildren = new() };
}
