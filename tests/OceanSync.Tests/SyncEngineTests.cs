using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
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
		Assert.Equal("OCEANRESPONSEDATA", post.Args[1]);
		Assert.Equal((commandId, "FAIL"), (((ICommandResponse)post.Args[0]).CommandId, ((ICommandResponse)post.Args[0]).ReturnCode));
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
		Assert.Equal(new[] { (loginId, "NO_INTERNET"), (echoId, "OK") }, posts.Select(p => (p.CommandId, p.ReturnCode)));
		using var context = db.Create();
		Assert.Empty(context.QueueItem);
		Assert.Empty(context.ResponseItem);
	}

	private static Guid Enqueue(TestSyncDb db, string command)
	{
		var commandId = Guid.NewGuid();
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
		services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["RetryFailedCounter"] = "3", ["FailedDays"] = "2" }).Build());
		services.AddSingleton<INotificationService, NotificationService>();
		services.AddSingleton<CancellationTokenSource>();
		services.AddSingleton<SyncCommandHelper>();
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
		return (services.BuildServiceProvider().GetRequiredService<ISyncEngine>(), client);
	}
}
