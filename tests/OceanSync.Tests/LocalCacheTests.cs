/*
 * Drives the news and messages jobs and Repository's cache methods against a real SyncDbContext,
 * while the faked HTTP service records each requested path. Each test queues the lists to return,
 * runs jobs or repository calls, then checks the paths, the stored manifest and what the
 * repository reads back. The manifest keeps the newest LastModified seen, and the next request
 * starts from it.
 */
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.Repositories;
using OceanSync.DesktopApp.Models.SyncJobs;
using OceanSync.Models.Services;

namespace OceanSync.Tests;

// The news and messages jobs as SyncOrchestration runs them: Repository and LocalStorage on one SyncDbContext,
// the cloud gateway answering each request with the next prepared list.
public class LocalCacheTests : IDisposable
{
	/// <summary>
	/// The 123 ms part checks that message requests carry the manifest time to the sub-second, as
	/// in the .1230000 of the expected path.
	/// </summary>
	private static readonly DateTime T0 = new(2024, 3, 1, 8, 0, 0, 123);
	private readonly TestSyncDb _db = new();
	private readonly SyncDbContext _context;
	private readonly LocalStorage _storage;
	private readonly Repository _repository;
	private readonly Fake<IHttpService> _http = Fake<IHttpService>.Create();
	private readonly Fake<IAuthService> _auth = Fake<IAuthService>.Create();
	/// <summary>
	/// GetAsJsonAsync dequeues one list per request, so each test enqueues exactly the answers it
	/// expects, in request order; an extra request finds the queue empty and throws.
	/// </summary>
	private readonly Queue<object> _answers = new();
	/// <summary>
	/// CheckInternetConnection returns this flag, so setting it false shows that an offline job
	/// sends no request.
	/// </summary>
	private bool _online = true;

	public LocalCacheTests()
	{
		_context = _db.Create();
		_storage = new LocalStorage(_context);
		_http.Returns(nameof(IHttpService.CheckInternetConnection), _ => _online).Returns(nameof(IHttpService.GetAsJsonAsync), _ => _answers.Dequeue());
		_auth.Returns(nameof(IAuthService.IsLoggedInWithOceanNextUser), _ => true);
		// Repository and LocalStorage share this context, so what one writes the other reads.
		_repository = new Repository(_http.Object, _storage, _auth.Object, _context, null);
	}

	public void Dispose()
	{
		_context.Dispose();
		_db.Dispose();
	}

	private List<string> RequestedPaths => _http.Calls.Where(x => x.Method == nameof(IHttpService.GetAsJsonAsync)).Select(x => (string)x.Args[0]).ToList();

	private static CloudNews News(int id, DateTime lastModified, string subject = "s") => new() { Id = id, LastModified = lastModified, Subject = subject, Body = "b" };

	[Fact]
	public async Task NewsJob_CachesNews_AndAdvancesTheManifest_NeverBackwards()
	{
		var job = new NewsSyncJob(_repository, _http.Object);
		Assert.Equal(DateTime.MinValue, _storage.GetLastSyncCacheManifest(CommandType.FETCHNEWS));

		_answers.Enqueue(new List<CloudNews> { News(1, T0.AddHours(2)), News(2, T0.AddHours(1)) });
		await job.DoSyncJob("cid");
		// A fresh manifest is DateTime.MinValue, whose Ticks is 0, hence the first path ends in
		// /0; the newest item of the answer, +2h, becomes the manifest.
		Assert.Equal(T0.AddHours(2), _storage.GetLastSyncCacheManifest(CommandType.FETCHNEWS));

		_answers.Enqueue(new List<CloudNews> { News(1, T0.AddHours(3), "changed"), News(3, T0) });
		await job.DoSyncJob("cid");
		_answers.Enqueue(new List<CloudNews> { News(4, T0) });
		// News 4 is older than the stored +3h, so the manifest stays at +3h instead of moving back
		// to T0.
		await job.DoSyncJob("cid");
		_answers.Enqueue(new List<CloudNews>());
		await job.DoSyncJob("cid");
		_online = false;
		// Offline, the job makes no request, so this fifth run adds no path and takes no answer.
		await job.DoSyncJob("cid");

		Assert.Equal(new[] { 0L, T0.AddHours(2).Ticks, T0.AddHours(3).Ticks, T0.AddHours(3).Ticks }.Select(t => $"/api/newshtml/modifiedafter/{t}"), RequestedPaths);
		Assert.Equal(T0.AddHours(3), _storage.GetLastSyncCacheManifest(CommandType.FETCHNEWS));
		Assert.Equal(new[] { 1, 2, 3, 4 }, _repository.GetNews(null).Select(x => x.Id).Order());
		// News 1 came twice and is stored once with its changed subject and time; it is the only
		// item modified after +2h.
		Assert.Equal(("changed", T0.AddHours(3)), _repository.GetNews(T0.AddHours(2)).Select(x => (x.Subject, x.LastModified)).Single());
	}

	[Fact]
	public async Task MessagesJob_ClearsAnUnaddressedCache_StoresInfoAsSystem_AndUpdatesResentMessages()
	{
		var job = new MessagesSyncJob(_repository, _http.Object, _auth.Object);
		var user = Guid.NewGuid();
		var (info, alarm) = (Guid.NewGuid(), Guid.NewGuid());
		// A cached message whose RecipientId is Guid.Empty; the job clears it, so only the two
		// fetched messages remain.
		_context.CacheMessages.Add(new CloudMessage { Id = Guid.NewGuid(), Subject = "old", RecipientId = Guid.Empty, LastModified = T0 });
		await _context.SaveChangesAsync();

		_answers.Enqueue(new List<CloudMessage>
		{
			new() { Id = info, Subject = "info", Category = CloudMessageCategory.Info, RecipientId = user, LastModified = T0.AddHours(1) },
			new() { Id = alarm, Subject = "alarm", Category = CloudMessageCategory.Alarm, RecipientId = user, LastModified = T0.AddHours(2) },
		});
		await job.DoSyncJob(null);
		_answers.Enqueue(new List<CloudMessage>
		{
			new() { Id = info, Subject = "info read", Category = CloudMessageCategory.Info, RecipientId = user, IsRead = true, LastModified = T0.AddHours(3) },
		});
		await job.DoSyncJob(null);

		// The second request starts from +2h, the newest LastModified of the first answer, written
		// with seven fraction digits.
		Assert.Equal(new[] { "/api/v2/messages?OnlyUnread=False&lastModified=0001-01-01T00:00:00.0000000", "/api/v2/messages?OnlyUnread=False&lastModified=2024-03-01T10:00:00.1230000" }, RequestedPaths);
		Assert.Equal(T0.AddHours(3), _storage.GetLastSyncCacheManifest(CommandType.FETCHMESSAGES));
		var cached = _repository.GetMessages(false, 10, null, Enum.GetValues<CloudMessageCategory>().ToList());
		// The Info message is stored as System, and its resent copy replaced the first one instead
		// of adding a row.
		Assert.Equal(new[] { ("alarm", CloudMessageCategory.Alarm), ("info read", CloudMessageCategory.System) }, cached.Select(x => (x.Subject, x.Category)).OrderBy(x => x.Subject));
	}

	[Fact]
	public void GetMessages_GivesUnreadUndeletedMessagesOfTheCategories_NewestFirst()
	{
		CloudMessage Message(string subject, int hour, CloudMessageCategory category = CloudMessageCategory.Alarm, bool read = false, bool deleted = false) =>
			new() { Id = Guid.NewGuid(), Subject = subject, CreatedDate = T0.AddHours(hour), LastModified = T0.AddHours(hour), Category = category, IsRead = read, IsDeleted = deleted, RecipientId = Guid.NewGuid() };
		_storage.AddMessages(new List<CloudMessage>
		{
			Message("old", 1), Message("new", 4), Message("middle", 2), Message("read", 5, read: true), Message("deleted", 6, deleted: true), Message("system", 7, CloudMessageCategory.System),
		});
		var alarms = new List<CloudMessageCategory> { CloudMessageCategory.Alarm };

		// Read, deleted and non-alarm messages are left out, the rest come newest first, and the
		// count caps the list.
		Assert.Equal(new[] { "new", "middle", "old" }, _repository.GetMessages(true, 10, null, alarms).Select(x => x.Subject));
		Assert.Equal(new[] { "new", "middle" }, _repository.GetMessages(true, 2, null, alarms).Select(x => x.Subject));
		// With false the read message is included; T0+3h keeps only later ones, and the deleted
		// message is still excluded.
		Assert.Equal(new[] { "read", "new" }, _repository.GetMessages(false, 10, T0.AddHours(3), alarms).Select(x => x.Subject));
	}

	[Fact]
	public async Task ClearedUnaddressedCaches_AreFetchedAgainFromTheStart()
	{
		_context.CacheMessages.Add(new CloudMessage { Id = Guid.NewGuid(), Subject = "old", RecipientId = Guid.Empty, LastModified = T0 });
		_context.CacheCloudSyncNotifications.Add(new CloudSyncNotification { Id = Guid.NewGuid(), Message = "old", RecipientId = Guid.Empty, CreatedDateTime = T0 });
		await _context.SaveChangesAsync();
		// Both manifests are T0, yet the requests start from DateTime.MinValue because the
		// unaddressed items clear the caches.
		_storage.UpdateLastSyncCacheManifest(CommandType.FETCHMESSAGES, T0);
		_storage.UpdateLastSyncCacheManifest(CommandType.FETCHCLOUDSYNCNOTIFICATIONS, T0);
		// Answers are queued in the order the two updates run: messages, then sync notifications.
		_answers.Enqueue(new List<CloudMessage>());
		_answers.Enqueue(new List<CloudSyncNotification>());

		await _repository.UpdateLocalMessagesCache(null);
		await _repository.UpdateLocalCloudSyncNotificationsCache();

		Assert.Equal(new[] { "/api/v2/messages?OnlyUnread=False&lastModified=0001-01-01T00:00:00.0000000", "/api/syncnotifications?createdAfter=0001-01-01T00:00:00.0000000" }, RequestedPaths);
	}
}
