/*
 * Drives OceanSyncControllerV1 actions through a real service container, using a test sync
 * database and fakes for outside services. Each test checks both the reply and the rows the action
 * wrote. Send gives every call its own scope and controller. The scoped context therefore differs
 * per call, and results are read back through yet another context from TestSyncDb.Create.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.Core.Model;
using OceanSync.DesktopApp.Controllers;
using OceanSync.DesktopApp.Models;
using OceanSync.DesktopApp.Models.Factories;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.Services;
using OceanSync.Models.Helpers;

namespace OceanSync.Tests;

// The controller's dependencies as HttpServerStartup and SyncHttpServer register them; the outside services are fakes.
public static class CommandIntakeServices
{
	public static IServiceCollection Add(IServiceCollection services, TestSyncDb db, IAuthService auth)
	{
		TestFolders.Use();
		services.AddLogging();
		// Scoped: each request scope gets its own context created by the test database.
		services.AddScoped(_ => db.Create());
		services.AddDbContext<OceanNextDbContext>(o => o.UseSqlite($"Data Source={Path.Combine(TestFolders.Root, "oceannext-unused.db")}"));
		services.AddSingleton<SyncCommandHelper>();
		services.AddSingleton<OceanCommandFactory>();
		services.AddSingleton<OceanQueueItemFactory>();
		services.AddTransient<CommandAck>();
		services.AddTransient<CommandHandler>();
		services.AddTransient<OceanQueueItem>();
		services.AddTransient<OceanSyncControllerV1>();
		// A singleton, so the QueueItemAdded handler a test attaches sees events raised by every
		// request.
		services.AddSingleton<ISyncServer, SyncHttpServer>();
		services.AddSingleton<INotificationService, NotificationService>();
		// The test's own fake is registered, so return values set on _auth after the provider is
		// built still reach the controller.
		services.AddSingleton(auth);
		// These fakes get no setup at all.
		services.AddSingleton(Fake<IHttpService>.Create().Object);
		services.AddSingleton(Fake<IMyBoxService>.Create().Object);
		services.AddSingleton(Fake<IRepository>.Create().Object);
		return services;
	}
}

public class CommandIntakeTests : IDisposable
{
	/// <summary>
	/// A fixed UTC time for every DateTime field, so stored values can be compared exactly.
	/// </summary>
	private static readonly DateTime Sent = new(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc);
	private readonly TestSyncDb _db;
	private readonly Fake<IAuthService> _auth = Fake<IAuthService>.Create();
	private readonly ServiceProvider _services;

	public CommandIntakeTests()
	{
		TestFolders.Use();
		_db = new TestSyncDb();
		// A fresh provider and database for each test instance.
		_services = CommandIntakeServices.Add(new ServiceCollection(), _db, _auth.Object).BuildServiceProvider();
	}

	public void Dispose()
	{
		// The provider is disposed first, along with the services it created, then the database.
		_services.Dispose();
		_db.Dispose();
	}

	// One request: its own scope and controller, as the host gives each request.
	private async Task<(T Value, string Signature)> Send<T>(Func<OceanSyncControllerV1, Task<ActionResult<T>>> action)
	{
		// Disposing the scope at the end disposes that request's context.
		using var scope = _services.CreateScope();
		var controller = scope.ServiceProvider.GetRequiredService<OceanSyncControllerV1>();
		// A DefaultHttpContext gives the controller a Response, so the signature header can be
		// read back.
		controller.ControllerContext = new ControllerContext { HttpContext = new DefaultHttpContext() };
		var result = await action(controller);
		// Any result other than OkObjectResult fails the test here.
		return ((T)Assert.IsType<OkObjectResult>(result.Result).Value, controller.Response.Headers["x-signature"]);
	}

	[Fact]
	public async Task Echo_QueuesOnceAndAnswersSignedAck()
	{
		// TrySetResult ignores later events, so a second queued item cannot throw inside the
		// handler.
		var announced = new TaskCompletionSource<OceanQueueItem>();
		_services.GetRequiredService<ISyncServer>().QueueItemAdded += (_, e) => announced.TrySetResult(e.QueueItem);
		var dto = new EchoDto { CommandId = Guid.NewGuid(), DateTime = Sent };

		var (ack, signature) = await Send<CommandAck>(c => c.GetEcho(dto));
		// The same dto is sent twice, so both requests carry the same CommandId.
		var (again, _) = await Send<CommandAck>(c => c.GetEcho(dto));

		Assert.Equal(("OK", dto.CommandId), (ack.AckStatus, ack.CommandId));
		// The header must be a valid signature over the ack serialized with JsonConvert, checked
		// with the certificate CertificateHandler loads.
		Assert.True(DtoDataValidator.ValidateStringSignature(CertificateHandler.GetCert(), JsonConvert.SerializeObject(ack), signature));
		Assert.Equal(("DUPLICATE_CID", dto.CommandId), (again.AckStatus, again.CommandId));
		using var db = _db.Create();
		// Single proves the duplicate request added no second queue row.
		var item = Assert.Single(db.QueueItem);
		// The stored Data is the request dto serialized as JSON, and echo gets queue priority 1.
		Assert.Equal(("ECHO", dto.CommandId, JsonConvert.SerializeObject(dto), 1, Sent), (item.Command, item.CommandId, item.Data, item.QueuePriority, item.DateTime));
		// The 10-second limit makes the test fail instead of hanging if the event never fires.
		Assert.Equal(dto.CommandId, (await announced.Task.WaitAsync(TimeSpan.FromSeconds(10))).CommandId);
	}

	[Fact]
	public async Task Logout_SecondWhileQueuedIsRefused()
	{
		var (first, _) = await Send<CommandAck>(c => c.PostLogoutCommand(new LogoutCommandDto { CommandId = Guid.NewGuid(), DateTime = Sent }));
		// The second logout has a new CommandId. It is refused only because the first is still
		// queued.
		var (second, _) = await Send<CommandAck>(c => c.PostLogoutCommand(new LogoutCommandDto { CommandId = Guid.NewGuid(), DateTime = Sent }));

		Assert.Equal(("OK", "LOGOUT_ALREADY_IN_PROGRESS"), (first.AckStatus, second.AckStatus));
		using var db = _db.Create();
		var item = Assert.Single(db.QueueItem);
		Assert.Equal((first.CommandId, "LOGOUT"), (item.CommandId, item.Command));
	}

	[Fact]
	public async Task CommandStatus_FollowsTheCommandThroughTheThreeTables()
	{
		// One command sits in each table: queued, pending response and completed.
		var (queued, pending, completed) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
		using (var db = _db.Create())
		{
			db.QueueItem.Add(new OceanQueueItem { Command = "GETNEWS", CommandId = queued, Data = "{}" });
			db.ResponseItem.Add(new OceanResponseItem { Command = CommandType.GETNEWS, CommandId = pending, ReturnCode = "OK" });
			db.CompletedItem.Add(new OceanCompletedItem { Command = CommandType.GETNEWS, CommandId = completed, CommandResponseDto = "{\"ReturnCode\":\"OK\"}" });
			db.SaveChanges();
		}

		// Each status query is a separate request with its own CommandId. The id being asked about
		// goes in GetStatusCommandId.
		async Task<(string, string, Guid)> Status(Guid id)
		{
			var (reply, _) = await Send<GetCommandStatusResponseDto>(c => c.GetGetCommandStatusCommand(new GetCommandStatusCommandDto { CommandId = Guid.NewGuid(), DateTime = Sent, GetStatusCommandId = id }));
			return (reply.Status, reply.Response, reply.RequestedCommandId);
		}

		var unknown = Guid.NewGuid();
		// An unknown id still comes back as RequestedCommandId, with a null Response.
		Assert.Equal(("NOTFOUND", null, unknown), await Status(unknown));
		Assert.Equal(("NOTSTARTED", null, queued), await Status(queued));
		Assert.Equal(("PENDING", null, pending), await Status(pending));
		// Only a completed command carries a Response, and it is the stored CommandResponseDto
		// text unchanged.
		Assert.Equal(("COMPLETED", "{\"ReturnCode\":\"OK\"}", completed), await Status(completed));
	}

	[Fact]
	public async Task Telemetry_StoresOneRowPerEntryForTheLocalUser()
	{
		var userId = Guid.NewGuid();
		// The fake answers GetLocalUser by member name, and the user id is returned as a string.
		_auth.Returns(nameof(IAuthService.GetLocalUser), _ => new LocalUser { UserId = userId.ToString() });
		// no UserId: the action takes the local user's
		var dto = new TelemetricsCommandDto
		{
			CommandId = Guid.NewGuid(), DateTime = Sent, Category = "App", SubCategory = "Start", CreatedAt = Sent,
			Entries = new() { new() { Key = "count", Value = "3", ValueDataType = DataType.System_Int }, new() { Key = "name", Value = "x", ValueDataType = DataType.System_String } }
		};

		var (ack, _) = await Send<CommandAck>(c => c.PostTelemetricsCommand(dto));

		Assert.Equal(("OK", dto.CommandId), (ack.AckStatus, ack.CommandId));
		using var db = _db.Create();
		// Ordering by Key fixes the row order. Each entry becomes one row, sharing the dto's
		// Category, SubCategory and CreatedAt plus the local user's id.
		Assert.Equal(
			new[] { ("App", "Start", userId, Sent, "count", "3", DataType.System_Int), ("App", "Start", userId, Sent, "name", "x", DataType.System_String) },
			db.TelemetricsData.OrderBy(x => x.Key).AsEnumerable().Select(x => (x.Category, x.SubCategory, x.UserId, x.CreatedAt, x.Key, x.Value, x.ValueDataType)));
	}
}
