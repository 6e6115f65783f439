/*
 * Checks how commands and events become objects. SyncCommandFactory builds a command class from a
 * queue item's command name and a response DTO from a reply. EventService forwards one kind of
 * notification message to the connection client as an event. CommandServices assembles a provider
 * holding the command classes, their dependencies, fakes of the repository, auth, HTTP and MyBox
 * service interfaces, and SQLite files named by a fresh Guid, so providers share no data.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.DTOs.OceanNext.Events;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models;
using OceanSync.DesktopApp.Models.Factories;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.Services;
using OceanSync.DesktopApp.Models.SyncCommands;
using OceanSync.Models.Helpers;

namespace OceanSync.Tests;

public class EventsAndCommandTypesTests
{
	// the command types that the 26 forwarding endpoints of OceanSyncControllerV1 pass to ToCommandRequest
	[Theory]
	[InlineData(CommandType.ECHO, nameof(EchoCommand))]
	[InlineData(CommandType.ENABLEDEBUG, nameof(EnableDebugCommand))]
	[InlineData(CommandType.EXPOSURELOGS, nameof(ExposureLogsCommand))]
	[InlineData(CommandType.GETMESSAGES, nameof(GetMessagesCommand))]
	[InlineData(CommandType.GETCLOUDSYNCNOTIFICATIONS, nameof(GetCloudSyncNotificationsCommand))]
	[InlineData(CommandType.GETNEWS, nameof(GetNewsCommand))]
	[InlineData(CommandType.GETCLOUDSYNCINFO, nameof(GetCloudSyncInfoCommand))]
	[InlineData(CommandType.GETSETTINGS, nameof(GetSettingsCommand))]
	[InlineData(CommandType.GUIDEVICES, nameof(GuiDevicesCommand))]
	[InlineData(CommandType.MYBOXPUSHALL, nameof(MyBoxPushAllCommand))]
	[InlineData(CommandType.MYBOXPULLALL, nameof(MyBoxPullAllCommand))]
	[InlineData(CommandType.MYBOXDEVICEACTIVATION, nameof(MyBoxDeviceActivationCommand))]
	[InlineData(CommandType.MYBOXDEVICEACTIVATIONSTATUS, nameof(MyBoxDeviceActivationStatusCommand))]
	[InlineData(CommandType.MYBOXSHAREENTITY, nameof(MyBoxShareEntityCommand))]
	[InlineData(CommandType.LOGIN, nameof(LoginCommand))]
	[InlineData(CommandType.LOGINPASSWORD, nameof(LoginPasswordCommand))]
	[InlineData(CommandType.LOGOUT, nameof(LogoutCommand))]
	[InlineData(CommandType.METERINFO, nameof(MeterInfoCommand))]
	[InlineData(CommandType.OPENDEBUG, nameof(OpenDebugCommand))]
	[InlineData(CommandType.SUPPORTFILES, nameof(SupportFilesCommand))]
	[InlineData(CommandType.SETSETTINGS, nameof(SetSettingsCommand))]
	[InlineData(CommandType.MYBOXRESTART, nameof(MyBoxRestartCommand))]
	[InlineData(CommandType.TRUSTUSER, nameof(TrustUserCommand))]
	[InlineData(CommandType.READMESSAGE, nameof(ReadMessageCommand))]
	[InlineData(CommandType.DELETEMESSAGE, nameof(DeleteMessageCommand))]
	[InlineData(CommandType.CREATEFREETRIAL, nameof(CreateFreeTrialCommand))]
	public void EndpointCommandType_YieldsItsOwnSyncCommand(CommandType type, string expected)
	{
		using var provider = CommandServices();
		var factory = provider.GetRequiredService<SyncCommandFactory>();

		// The name comes from the enum's ToString, so each member name must match what the factory
		// looks up; Data is an empty JSON object because only the built class is checked.
		var command = factory.CreateSyncCommand(new OceanQueueItem { Command = type.ToString(), CommandId = Guid.NewGuid(), Data = "{}" });

		// Both the concrete class name and the command's own Command value must match the enum
		// member.
		Assert.Equal(expected, command.GetType().Name);
		Assert.Equal(type, command.Command);
	}

	[Fact]
	public void UnknownCommandName_IsNotImplemented()
	{
		using var provider = CommandServices();

		// A name that matches no CommandType member is rejected with
		// CommandNotImplementedException when the command is built.
		Assert.Throws<CommandNotImplementedException>(() => provider.GetRequiredService<SyncCommandFactory>().CreateSyncCommand(new OceanQueueItem { Command = "NOSUCHCOMMAND" }));
	}

	[Fact]
	public void CommandStatusReplyWithEmptyPayload_IsStillBuilt()
	{
		var item = new OceanResponseItem { Command = CommandType.GETCOMMANDSTATUS, CommandId = Guid.NewGuid(), CommandResponseData = "" };

		// The factory gets null as its first argument and still builds the DTO, and an empty
		// CommandResponseData still yields a GetCommandStatusResponseDto.
		var response = Assert.IsType<GetCommandStatusResponseDto>(new SyncCommandFactory(null, NullLogger<SyncCommandFactory>.Instance).CreateSyncResponseDto(item));

		// With nothing to parse, only CommandId is carried over from the item; RequestedCommandId
		// stays Guid.Empty and Status stays null.
		Assert.Equal((item.CommandId, Guid.Empty, (string)null), (response.CommandId, response.RequestedCommandId, response.Status));
	}

	[Fact]
	public void SendEventMessage_ReachesCompanionAsEvent_OtherMessagesDoNot()
	{
		var client = Fake<IOceanNextConnectionClient>.Create();
		var notifications = new NotificationService(NullLogger<NotificationService>.Instance);
		// Constructing the EventService is enough for it to receive messages from this
		// NotificationService; the instance itself is discarded.
		_ = new EventService(client.Object, notifications, new EventCommandFactory(NullLogger<EventCommandFactory>.Instance));
		var dto = new MyBoxPullCompleteEventDto { CommandId = Guid.NewGuid(), DeviceStatus = MyBoxDeviceStatus.Activated };

		// EnableSignIn goes first and must cause no client call; only the pull-complete message
		// with its DTO is to be forwarded.
		notifications.SendMessage(NotificationActionMessage.EnableSignIn);
		notifications.SendMessage(NotificationActionMessage.SendMyBoxPullCompleteEvent, dto);

		// EventService's handler is async void
		SpinWait.SpinUntil(() => client.Calls.Count > 0, 2000);
		// SpinUntil waits up to 2000 ms for the first call; Single then shows the EnableSignIn
		// message added none.
		var call = Assert.Single(client.Calls);
		Assert.Equal(nameof(IOceanNextConnectionClient.SendEventItem), call.Method);
		Assert.Same(dto, call.Args[0]);
		// SendEventItem receives the DTO instance itself and the event name, here
		// MyBoxPullCompleteEvent for a MyBoxPullCompleteEventDto.
		Assert.Equal("MyBoxPullCompleteEvent", call.Args[1]);
	}

	// the command classes and their dependencies as App.xaml.cs registers them
	private static ServiceProvider CommandServices()
	{
		// Both databases derive from one random path, the queue database adding a .queue suffix,
		// so each provider gets its own pair of files.
		var dbPath = Path.Combine(Path.GetTempPath(), $"next-{Guid.NewGuid():N}.db");
		var services = new ServiceCollection();
		services.AddLogging();
		services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection().Build());
		services.AddDbContext<OceanNextDbContext>(o => o.UseSqlite($"Data Source={dbPath}"), ServiceLifetime.Scoped);
		services.AddDbContext<OceanNextQueueDbContext>(o => o.UseSqlite($"Data Source={dbPath}.queue"), ServiceLifetime.Scoped);
		// These are singletons, so every command built from one provider shares the same
		// notification service, helper and mutex service.
		services.AddSingleton<INotificationService, NotificationService>();
		services.AddSingleton<SyncCommandHelper>();
		services.AddSingleton<MutexService>();
		services.AddTransient<CommandParser>();
		services.AddTransient<SyncCommandFactory>();
		services.AddTransient<ExposureOceanNextDbManager>();
		services.AddAutoMapper(config => { config.AddProfile(new SectionMapperProfile()); });
		// The fakes are registered as instances with no configured answers, so every resolution
		// returns that same object.
		services.AddSingleton(Fake<IRepository>.Create().Object);
		services.AddSingleton(Fake<IAuthService>.Create().Object);
		services.AddSingleton(Fake<IHttpService>.Create().Object);
		services.AddSingleton(Fake<IMyBoxService>.Create().Object);
		// Twenty-five command classes are registered by type; with EnableDebugCommand below, that
		// gives one registration per theory case.
		foreach (var type in new[]
		{
			typeof(LoginCommand), typeof(LogoutCommand), typeof(EchoCommand), typeof(GetNewsCommand), typeof(GetMessagesCommand), typeof(GetCloudSyncNotificationsCommand),
			typeof(MeterInfoCommand), typeof(ExposureLogsCommand), typeof(GuiDevicesCommand), typeof(SupportFilesCommand), typeof(OpenDebugCommand), typeof(GetCloudSyncInfoCommand),
			typeof(SetSettingsCommand), typeof(GetSettingsCommand), typeof(MyBoxPullAllCommand), typeof(MyBoxPushAllCommand), typeof(MyBoxShareEntityCommand),
			typeof(MyBoxDeviceActivationCommand), typeof(MyBoxDeviceActivationStatusCommand), typeof(MyBoxRestartCommand), typeof(TrustUserCommand), typeof(LoginPasswordCommand),
			typeof(ReadMessageCommand), typeof(DeleteMessageCommand), typeof(CreateFreeTrialCommand),
		})
			services.AddTransient(type);
		// its constructor takes a WPF TaskbarViewModel (WindowsBase does not load here): made without it, with the helper AddData uses
		services.AddTransient(sp =>
		{
			// GetUninitializedObject runs no constructor or field initializer, so every field of
			// the command keeps its default except the one set next.
			var command = (EnableDebugCommand)RuntimeHelpers.GetUninitializedObject(typeof(EnableDebugCommand));
			// The helper lives in a private field of BaseSyncCommand, so reflection sets it; the !
			// turns a renamed field into a NullReferenceException here.
			typeof(BaseSyncCommand).GetField("_syncCommandHelper", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(command, sp.GetRequiredService<SyncCommandHelper>());
			return command;
		});
		return services.BuildServiceProvider();
	}
}
