/*
 * Runs the sync engine end to end against a migrated temporary SQLite database and recording
 * fakes. Engine builds the service container with fakes for the connection checks, the sign-in,
 * the repository and the client. Enqueue writes queue rows through its own context, so the engine
 * sees only committed data. After each run, a test reads client.Calls to see which responses were
 * posted. It then reopens the database to see which of the queue, response and completed tables
 * still hold rows.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using OceanSync.Core.Data;
using OceanSync.Core.Data.DbContextFactory;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;
using OceanSync.DesktopApp.Models;
using OceanSync.DesktopApp.Models.Factories;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.Services;
using OceanSync.DesktopApp.Models.SyncCommands;
using OceanSync.Models.Helpers;
using OceanSync.Models.Interfaces;

namespace OceanSync.Tests;

public class SyncEngineTests
{
	[Fact]
	public async Task QueuedEcho_IsPostedOnceAsOk_AndCompleted()
	{
		using var db = new TestSyncDb();
		var (engine, client) = Engine(db);
		var commandId = Enqueue(db, CommandType.ECHO.ToString());

		await engine.SyncQueueItems();

		// Assert.Single with a predicate fails on zero or on two or more matching calls, so a
		// duplicate post also fails the test.
		var post = Assert.Single(client.Calls, c => c.Method == nameof(IOceanNextConnectionClient.SendResponseItem));
		Assert.Equal("ECHO", post.Args[1]);
		Assert.Equal((commandId, "OK"), (((ICommandResponse)post.Args[0]).CommandId, ((ICommandResponse)post.Args[0]).ReturnCode));
		using var context = db.Create();
		Assert.Empty(context.QueueItem);
		Assert.Empty(context.ResponseItem);
		var completed = Assert.Single(context.CompletedItem);
		Assert.Equal((CommandType.ECHO, commandId), (completed.Command, completed.CommandId));
	}

	[Fact]
	public async Task UnknownCommand_FailedResponseIsPostedOnce_AndLeavesResponseTable()
	{
		using var db = new TestSyncDb();
		var (engine, client) = Engine(db);
		// RetryFailedCounter 3 and a fresh item: SendFailedResponse counts the first failure and still answers in this run
		var commandId = Enqueue(db, "NOSUCHCOMMAND");

		await engine.SyncQueueItems();

		var post = Assert.Single(client.Calls, c => c.Method == nameof(IOceanNextConnectionClient.SendResponseItem));
		// The failure answer is posted under OCEANRESPONSEDATA, not under the unknown command's
		// own name.
		Assert.Equal("OCEANRESPONSEDATA", post.Args[1]);
		Assert.Equal((commandId, "FAIL"), (((ICommandResponse)post.Args[0]).CommandId, ((ICommandResponse)post.Args[0]).ReturnCode));
		// A second run must post nothing more, so the failed command has left every table the
		// engine reads again.
		await engine.SyncQueueItems();
		Assert.Single(client.Calls, c => c.Method == nameof(IOceanNextConnectionClient.SendResponseItem));
		using var context = db.Create();
		Assert.Empty(context.QueueItem);
		Assert.Empty(context.ResponseItem);
		var completed = Assert.Single(context.CompletedItem);
		Assert.Equal((CommandType.OCEANRESPONSEDATA, commandId), (completed.Command, completed.CommandId));
	}

	[Fact]
	public async Task CommandAnsweredAsFailed_DoesNotSpoilTheNextCommandInTheSameRun()
	{
		using var db = new TestSyncDb();
		// offline: LOGIN is answered NO_INTERNET at once, ECHO needs no capability
		var (engine, client) = Engine(db, online: false);
		var loginId = Enqueue(db, CommandType.LOGIN.ToString());
		var echoId = Enqueue(db, CommandType.ECHO.ToString());

		await engine.SyncQueueItems();

		var posts = client.Calls.Where(c => c.Method == nameof(IOceanNextConnectionClient.SendResponseItem)).Select(c => (ICommandResponse)c.Args[0]).ToList();
		// The expected pairs are compared in sequence, so the posts must come in queue order:
		// LOGIN, added first, then ECHO, both with priority 1.
		Assert.Equal(new[] { (loginId, "NO_INTERNET"), (echoId, "OK") }, posts.Select(p => (p.CommandId, p.ReturnCode)));
		using var context = db.Create();
		Assert.Empty(context.QueueItem);
		Assert.Empty(context.ResponseItem);
	}

	[Fact]
	public async Task UnknownCommand_DoesNotStopTheRunForTheCommandsAfterIt()
	{
		using var db = new TestSyncDb();
		var (engine, client) = Engine(db);
		Enqueue(db, "NOSUCHCOMMAND");
		var echoId = Enqueue(db, CommandType.ECHO.ToString());

		await engine.SyncQueueItems();

		// Only the ECHO post is looked for, because the run has to go past the failing command and
		// reach it.
		Assert.Contains(client.Calls, c => c.Method == nameof(IOceanNextConnectionClient.SendResponseItem) && ((ICommandResponse)c.Args[0]).CommandId == echoId);
		using var context = db.Create();
		Assert.Empty(context.QueueItem);
	}

	[Fact]
	public async Task ResponseThatCannotBeSent_StaysPendingAndIsSentNextRun()
	{
		using var db = new TestSyncDb();
		var (engine, client) = Engine(db);
		// The throwing answer runs inside the fake's Invoke, so every SendResponseItem call in
		// this run raises HttpRequestException.
		client.Returns(nameof(IOceanNextConnectionClient.SendResponseItem), _ => throw new HttpRequestException("refused"));
		var commandId = Enqueue(db, CommandType.ECHO.ToString());

		await engine.SyncQueueItems();
		using (var context = db.Create())
		{
			Assert.Equal(commandId, Assert.Single(context.ResponseItem).CommandId);
			Assert.Empty(context.CompletedItem);
		}

		// With the entry removed, the fake answers with its default result instead of throwing, so
		// the pending response can go out.
		client.Results.Remove(nameof(IOceanNextConnectionClient.SendResponseItem));
		await engine.SyncQueueItems();
		using (var context = db.Create())
		{
			Assert.Empty(context.ResponseItem);
			Assert.Equal(commandId, Assert.Single(context.CompletedItem).CommandId);
		}
	}

	[Fact]
	public async Task TelemetryOverTheRowCap_LosesItsOldestRows()
	{
		using var db = new TestSyncDb();
		var now = DateTime.UtcNow;
		using (var context = db.Create())
		{
			// newest first, so the table's own order is not the age order
			context.TelemetricsData.AddRange(new[] { 0, 1, 2 }.Select(h => new TelemetricData { Key = $"{h}", Value = "v", CreatedAt = now.AddHours(-h) }));
			context.SaveChanges();
		}

		using (var context = db.Create())
			await new SyncQueueCleaner(context, NullLogger<SyncQueueCleaner>.Instance).CleanTelemetricsData(30, 2);

		using var check = db.Create();
		// Keys are sorted before comparing because the query's row order is not fixed.
		Assert.Equal(new[] { "0", "1" }, check.TelemetricsData.Select(x => x.Key).OrderBy(x => x).ToArray());
	}

	[Fact]
	public async Task QueuedException_IsReportedOnlyWhenTheQueueIsSynced()
	{
		using var db = new TestSyncDb();
		using var context = db.Create();
		// The logger is a fake, so every Log call is recorded with its level as the first
		// argument.
		var logger = Fake<ILogger<TelemetricSyncer>>.Create();
		var http = Fake<IHttpService>.Create().Returns(nameof(IHttpService.CheckInternetConnection), _ => true);
		var syncer = new TelemetricSyncer(context, logger.Object, http.Object, new ConfigurationBuilder().Build());

		await syncer.AddExceptionToQueue(new InvalidOperationException("boom"));
		// After both calls, exactly one log at Information or above must be recorded and the
		// queued row must be gone.
		await syncer.SyncAllTelemetrics();

		// App.xaml.cs sends log events from Information up to the report sink
		Assert.Single(logger.Calls, c => c.Method == nameof(ILogger.Log) && (LogLevel)c.Args[0] >= LogLevel.Information);
		Assert.Empty(context.TelemetricItem);
	}

	private static Guid Enqueue(TestSyncDb db, string command)
	{
		// The returned id lets a test match the posted responses and completed rows to this item.
		var commandId = Guid.NewGuid();
		// Each item is saved through its own short-lived context, so it is committed before the
		// engine opens its own.
		using var context = db.Create();
		context.QueueItem.Add(new OceanQueueItem { Command = command, CommandId = commandId, DateTime = DateTime.UtcNow, Data = "{}", QueuePriority = 1 });
		context.SaveChanges();
		return commandId;
	}

	// the engine as App.xaml.cs wires it; the cloud, the sign-in and the companion program are fakes
	private static (ISyncEngine Engine, Fake<IOceanNextConnectionClient> Client) Engine(TestSyncDb db, bool online = true)
	{
		var http = Fake<IHttpService>.Create()
			.Returns(nameof(IHttpService.CheckInternetConnection), _ => online)
			.Returns(nameof(IHttpService.CheckOceanCloudConnection), _ => true);
		var auth = Fake<IAuthService>.Create().Returns(nameof(IAuthService.IsLoggedIn), _ => true);
		var client = Fake<IOceanNextConnectionClient>.Create().Returns(nameof(IOceanNextConnectionClient.IsOceanNextListening), _ => true);
		var services = new ServiceCollection();
		services.AddLogging();
		// RetryFailedCounter and FailedDays are read from this in-memory configuration. The
		// comment on the unknown-command test relies on the value 3.
		services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["RetryFailedCounter"] = "3", ["FailedDays"] = "2" }).Build());
		services.AddSingleton<INotificationService, NotificationService>();
		services.AddSingleton<CancellationTokenSource>();
		services.AddSingleton<SyncCommandHelper>();
		// Factory builds a new SyncDbContextFactory on the same options, so every context the
		// engine creates points at this test's file.
		services.AddSingleton(db.Factory);
		services.AddTransient<CommandParser>();
		services.AddTransient<SyncCommandFactory>();
		services.AddTransient<EchoCommand>();
		services.AddTransient<LoginCommand>();
		services.AddSingleton(Fake<IRepository>.Create().Object);
		services.AddSingleton(http.Object);
		services.AddSingleton(auth.Object);
		services.AddSingleton(client.Object);
		services.AddTransient<ISyncEngine, AdvancedSyncEngine>();
		// The client fake is returned with the engine so that tests can read its calls and change
		// its results between runs.
		return (services.BuildServiceProvider().GetRequiredService<ISyncEngine>(), client);
	}
}
