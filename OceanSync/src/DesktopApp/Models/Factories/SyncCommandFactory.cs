/*
 * Turns queue items into executable sync commands and turns response items into typed response
 * DTOs. CreateSyncCommand converts the item's command value with CommandHelper, resolves the
 * matching command class from the dependency-injection container and hands it the item.
 * CreateSyncResponseDto switches on the response item's CommandType, builds the DTO with
 * ToCommandResponse and copies chosen fields from the JSON in CommandResponseData. Both methods
 * pass command values they do not handle to LogNotImplemented, which logs a warning and hands back
 * the exception for them to throw. The factory keeps no state beyond the injected provider and
 * logger, so the two methods can be called in any order.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.Enums;
using OceanSync.Core.Extensions;
using OceanSync.Core.Interfaces;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.DesktopApp.Models.SyncCommands;

namespace OceanSync.DesktopApp.Models.Factories;

public class SyncCommandFactory
{
    /// <summary>
    /// Used only to resolve command classes by their concrete type; each class mapped in
    /// CreateSyncCommand has to be registered in the container for its lookup to yield an instance.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;
    /// <summary>
    /// Receives the warning that LogNotImplemented writes for unhandled command values.
    /// </summary>
    private readonly ILogger<SyncCommandFactory> _logger;

    public SyncCommandFactory(IServiceProvider serviceProvider, ILogger<SyncCommandFactory> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    /// <summary>
    /// Maps the item's command value to a CommandType, resolves the command class for that type and
    /// loads it with the item. For example, an item whose command converts to ECHO yields the
    /// container's EchoCommand with that item added. GETCOMMANDSTATUS, GETUSERID, GETOCEANSYNCINFO,
    /// GETUSERINFO and OCEANRESPONSEDATA have cases in CreateSyncResponseDto but no arm here, so
    /// they fall to the discard arm, which logs and throws CommandNotImplementedException.
    /// </summary>
    public ISyncCommand CreateSyncCommand(OceanQueueItem item)
    {
        var commandType = CommandHelper.ToCommandType(item.Command);

        // The ! operators only tell the compiler that each lookup yields an instance and perform
        // no runtime check. A new command needs an enum value, a container registration and an arm
        // here.
        ISyncCommand command = commandType switch
        {
            CommandType.LOGIN => _serviceProvider.GetService<LoginCommand>()!,
            CommandType.LOGOUT => _serviceProvider.GetService<LogoutCommand>()!,
            CommandType.ECHO => _serviceProvider.GetService<EchoCommand>()!,
            CommandType.GETNEWS => _serviceProvider.GetService<GetNewsCommand>()!,
            CommandType.GETMESSAGES => _serviceProvider.GetService<GetMessagesCommand>()!,
            CommandType.METERINFO => _serviceProvider.GetService<MeterInfoCommand>()!,
            CommandType.EXPOSURELOGS => _serviceProvider.GetService<ExposureLogsCommand>()!,
            CommandType.GUIDEVICES => _serviceProvider.GetService<GuiDevicesCommand>()!,
            CommandType.SUPPORTFILES => _serviceProvider.GetService<SupportFilesCommand>()!,
            CommandType.OPENDEBUG => _serviceProvider.GetService<OpenDebugCommand>()!,
            CommandType.ENABLEDEBUG => _serviceProvider.GetService<EnableDebugCommand>()!,
            CommandType.GETCLOUDSYNCINFO => _serviceProvider.GetService<GetCloudSyncInfoCommand>()!,
            CommandType.SETSETTINGS => _serviceProvider.GetService<SetSettingsCommand>()!,
            CommandType.GETSETTINGS => _serviceProvider.GetService<GetSettingsCommand>()!,
            CommandType.MYBOXPULLALL => _serviceProvider.GetService<MyBoxPullAllCommand>()!,
            CommandType.MYBOXPUSHALL => _serviceProvider.GetService<MyBoxPushAllCommand>()!,
            CommandType.MYBOXDEVICEACTIVATION => _serviceProvider.GetService<MyBoxDeviceActivationCommand>()!,
            CommandType.MYBOXDEVICEACTIVATIONSTATUS => _serviceProvider.GetService<MyBoxDeviceActivationStatusCommand>()!,
            CommandType.MYBOXSHAREENTITY => _serviceProvider.GetService<MyBoxShareEntityCommand>()!,
            CommandType.MYBOXRESTART => _serviceProvider.GetService<MyBoxRestartCommand>()!,
            CommandType.TRUSTUSER => _serviceProvider.GetService<TrustUserCommand>()!,
            CommandType.LOGINPASSWORD => _serviceProvider.GetService<LoginPasswordCommand>()!,
            CommandType.READMESSAGE => _serviceProvider.GetService<ReadMessageCommand>()!,
            CommandType.DELETEMESSAGE => _serviceProvider.GetService<DeleteMessageCommand>()!,
            CommandType.GETCLOUDSYNCNOTIFICATIONS => _serviceProvider.GetService<GetCloudSyncNotificationsCommand>()!,
            CommandType.CREATEFREETRIAL => _serviceProvider.GetService<CreateFreeTrialCommand>()!,
            _ => throw LogNotImplemented(item.Command)
        };

        // The item is added only after the switch has produced a command, so an unmapped command
        // throws before any instance receives data.
        command.AddData(item);
        return command;
    }

    /// <summary>
    /// Builds the typed response DTO for a response item. ToCommandResponse&lt;T&gt; creates the
    /// DTO, then most cases parse CommandResponseData with Json.NET and copy only the fields that
    /// DTO adds. Json.NET returns null for the JSON text "null", and the cases then fall back to
    /// defaults. Invalid JSON or a null string makes DeserializeObject throw, and that exception is
    /// not caught here.
    /// </summary>
    public ICommandResponse CreateSyncResponseDto(OceanResponseItem item)
    {
        // Switches on the item's CommandType directly, whereas CreateSyncCommand first converts
        // the queue item's command value through CommandHelper.
        switch (item.Command)
        {
            // A "null" payload leaves UserId as Guid.Empty, not null; LOGINPASSWORD and GETUSERID
            // below follow the same rule.
            case CommandType.LOGIN:
            {
                var response = item.ToCommandResponse<LoginResponseDto>();
                var data = JsonConvert.DeserializeObject<LoginResponseData>(item.CommandResponseData);
                response.UserId = data?.UserId ?? Guid.Empty;
                return response;
            }
            case CommandType.LOGINPASSWORD:
            {
                var response = item.ToCommandResponse<LoginPasswordResponse>();
                var data = JsonConvert.DeserializeObject<LoginPasswordResponseData>(item.CommandResponseData);
                response.UserId = data?.UserId ?? Guid.Empty;
                return response;
            }
            // The payload is not read: UserId is reset to Guid.Empty whatever CommandResponseData
            // holds.
            case CommandType.LOGOUT:
            {
                var response = item.ToCommandResponse<LogoutResponseDto>();
                response.UserId = Guid.Empty;
                return response;
            }
            // ECHO, OPENDEBUG and ENABLEDEBUG parse no payload, so the JSON in CommandResponseData
            // plays no part in their result.
            case CommandType.ECHO:
                return item.ToCommandResponse<EchoResponseDto>();
            case CommandType.GETNEWS:
            {
                var response = item.ToCommandResponse<GetNewsResponseDto>();
                var data = JsonConvert.DeserializeObject<GetNewsResponseData>(item.CommandResponseData);
                response.NewsResponses = data?.NewsResponses;
                return response;
            }
            // The payload is read into a second GetCloudSyncInfoResponse, and only its two
            // connection fields are copied; every other value on the returned object comes from
            // ToCommandResponse. SETSETTINGS, MYBOXRESTART, TRUSTUSER, READMESSAGE, DELETEMESSAGE
            // and CREATEFREETRIAL reuse their own response type for the payload in the same way.
            case CommandType.GETCLOUDSYNCINFO:
            {
                var response = item.ToCommandResponse<GetCloudSyncInfoResponse>();
                var data = JsonConvert.DeserializeObject<GetCloudSyncInfoResponse>(item.CommandResponseData);
                response.LastCloudConnection = data?.LastCloudConnection;
                response.LastAuthCloudConnection = data?.LastAuthCloudConnection;
                return response;
            }
            case CommandType.GETMESSAGES:
            {
                var response = item.ToCommandResponse<GetMessagesResponseDto>();
                var data = JsonConvert.DeserializeObject<GetMessagesResponseData>(item.CommandResponseData);
                response.CloudMessages = data?.CloudMessages;
                return response;
            }
            case CommandType.GETCLOUDSYNCNOTIFICATIONS:
            {
                var response = item.ToCommandResponse<GetCloudSyncNotificationsResponseDto>();
                var data = JsonConvert.DeserializeObject<GetCloudSyncNotificationsResponseData>(item.CommandResponseData);
                response.CloudSyncNotifications = data?.CloudSyncNotifications;
                return response;
            }
            // With no payload, RequestedCommandId falls back to Guid.Empty while Response and
            // Status stay null.
            case CommandType.GETCOMMANDSTATUS:
            {
                var response = item.ToCommandResponse<GetCommandStatusResponseDto>();
                var data = JsonConvert.DeserializeObject<GetCommandStatusResponseData>(item.CommandResponseData);
                response.RequestedCommandId = data?.RequestedCommandId ?? Guid.Empty;
                response.Response = data?.Response;
                response.Status = data?.Status;
                return response;
            }
            case CommandType.METERINFO:
            {
                var response = item.ToCommandResponse<MeterInfoResponseDto>();
                var data = JsonConvert.DeserializeObject<MeterInfoResponseData>(item.CommandResponseData);
                response.MeterModel = data?.MeterModel;
                return response;
            }
            // Success and Failed are copied through the null-conditional operator, so a "null"
            // payload leaves both null rather than giving them a default.
            case CommandType.EXPOSURELOGS:
            {
                var response = item.ToCommandResponse<ExposureLogsResponseDto>();
                var data = JsonConvert.DeserializeObject<ExposureLogsCommandResponseData>(item.CommandResponseData);
                response.Success = data?.Success;
                response.Failed = data?.Failed;
                return response;
            }
            // -1 is the fallback for GuiDeviceId when the payload is "null"; SUPPORTFILES uses -1
            // for SupportFileId in the same way.
            case CommandType.GUIDEVICES:
            {
                var response = item.ToCommandResponse<GuiDevicesResponseDto>();
                var data = JsonConvert.DeserializeObject<GuiDevicesResponseData>(item.CommandResponseData);
                response.GuiDeviceId = data?.GuiDeviceId ?? -1;
                return response;
            }
            // Device and subscription status are copied only when a payload exists; otherwise they
            // keep whatever ToCommandResponse set.
            case CommandType.MYBOXPUSHALL:
            {
                var response = item.ToCommandResponse<MyBoxPushAllResponseDto>();
                var data = JsonConvert.DeserializeObject<MyBoxPushAllResponseData>(item.CommandResponseData);
                if (data != null)
                {
                    response.DeviceStatus = data.DeviceStatus;
                    response.SubscriptionStatus = data.SubscriptionStatus;
                }

                return response;
            }
            // Each updated entity is copied field by field into a new UpdatedEntity and appended
            // to response.UpdatedEntities, which therefore has to be non-null after
            // ToCommandResponse. A payload with three entities adds three entries; a payload whose
            // list is null adds none but still has its two statuses copied below.
            case CommandType.MYBOXPULLALL:
            {
                var response = item.ToCommandResponse<MyBoxPullAllResponseDto>();
                var data = JsonConvert.DeserializeObject<MyBoxPullAllResponseData>(item.CommandResponseData);
                if (data?.UpdatedEntities != null)
                {
                    foreach (var entity in data.UpdatedEntities)
                    {
                        response.UpdatedEntities.Add(new UpdatedEntity { DeletedStateBefore = entity.DeletedStateBefore, DeletedStateAfter = entity.DeletedStateAfter, EntityId = entity.EntityId, EntityType = entity.EntityType });
                    }
                }

                if (data != null)
                {
                    response.DeviceStatus = data.DeviceStatus;
                    response.SubscriptionStatus = data.SubscriptionStatus;
                }

                return response;
            }
            case CommandType.MYBOXSHAREENTITY:
            {
                var response = item.ToCommandResponse<MyBoxShareEntityResponseDto>();
                var data = JsonConvert.DeserializeObject<MyBoxShareEntityResponseData>(item.CommandResponseData);
                // The list is always set, so consumers get an empty list rather than null when the
                // payload or its SharedWithUsersStatus is null.
                response.SharedWithUsersStatus = new List<MyBoxShareStatus>();
                if (data != null)
                {
                    response.DeviceStatus = data.DeviceStatus;
                    response.SubscriptionStatus = data.SubscriptionStatus;
                    response.SharedWithUsersStatus.AddRange(data.SharedWithUsersStatus ?? new List<MyBoxShareStatus>());
                }

                return response;
            }
            // Copies eleven fields from the payload; the MYBOXDEVICEACTIVATIONSTATUS case below
            // copies the same eleven, in the same order, from its own data type.
            case CommandType.MYBOXDEVICEACTIVATION:
            {
                var response = item.ToCommandResponse<MyBoxDeviceActivationResponseDto>();
                var data = JsonConvert.DeserializeObject<MyBoxDeviceActivationResponseData>(item.CommandResponseData);
                if (data != null)
                {
                    response.DeviceStatus = data.DeviceStatus;
                    response.SubscriptionStatus = data.SubscriptionStatus;
                    response.NumberOfActivatedDevices = data.NumberOfActivatedDevices;
                    response.FirstSync = data.FirstSync;
                    response.LastSync = data.LastSync;
                    response.FirstPush = data.FirstPush;
                    response.LastPush = data.LastPush;
                    response.IsEmpty = data.IsEmpty;
                    response.CreatedDate = data.CreatedDate;
                    response.FirstDeviceFingerprint = data.FirstDeviceFingerprint;
                    response.SubscriptionTenureType = data.SubscriptionTenureType;
                }

                return response;
            }
            case CommandType.MYBOXDEVICEACTIVATIONSTATUS:
            {
                var response = item.ToCommandResponse<MyBoxDeviceActivationStatusResponseDto>();
                var data = JsonConvert.DeserializeObject<MyBoxDeviceActivationStatusResponseData>(item.CommandResponseData);
                if (data != null)
                {
                    response.DeviceStatus = data.DeviceStatus;
                    response.SubscriptionStatus = data.SubscriptionStatus;
                    response.NumberOfActivatedDevices = data.NumberOfActivatedDevices;
                    response.FirstSync = data.FirstSync;
                    response.LastSync = data.LastSync;
                    response.FirstPush = data.FirstPush;
                    response.LastPush = data.LastPush;
                    response.IsEmpty = data.IsEmpty;
                    response.CreatedDate = data.CreatedDate;
                    response.FirstDeviceFingerprint = data.FirstDeviceFingerprint;
                    response.SubscriptionTenureType = data.SubscriptionTenureType;
                }

                return response;
            }
            case CommandType.GETUSERID:
            {
                var response = item.ToCommandResponse<GetUserIdResponseDto>();
                var data = JsonConvert.DeserializeObject<GetUserIdResponseData>(item.CommandResponseData);
                response.UserId = data?.UserId ?? Guid.Empty;
                return response;
            }
            case CommandType.SUPPORTFILES:
            {
                var response = item.ToCommandResponse<SupportFilesResponseDto>();
                var data = JsonConvert.DeserializeObject<SupportFilesResponseData>(item.CommandResponseData);
                response.SupportFileId = data?.SupportFileId ?? -1;
                return response;
            }
            case CommandType.OPENDEBUG:
                return item.ToCommandResponse<OpenDebugResponseDto>();
            case CommandType.ENABLEDEBUG:
                return item.ToCommandResponse<EnableDebugResponseDto>();
            case CommandType.GETOCEANSYNCINFO:
            {
                var response = item.ToCommandResponse<GetOceanSyncInfoResponseDto>();
                var data = JsonConvert.DeserializeObject<GetOceanSyncInfoResponseData>(item.CommandResponseData);
                response.OceanSyncVersion = data?.OceanSyncVersion;
                return response;
            }
            // When the payload is "null", all five user fields, ServiceInfo included, are left
            // null.
            case CommandType.GETUSERINFO:
            {
                var response = item.ToCommandResponse<GetUserInfoResponseDto>();
                var data = JsonConvert.DeserializeObject<GetUserInfoResponseData>(item.CommandResponseData);
                response.DisplayName = data?.DisplayName;
                response.Firstname = data?.Firstname;
                response.Lastname = data?.Lastname;
                response.Email = data?.Email;
                response.ServiceInfo = data?.ServiceInfo;
                return response;
            }
            case CommandType.SETSETTINGS:
            {
                var response = item.ToCommandResponse<SetSettingsResponseDto>();
                var data = JsonConvert.DeserializeObject<SetSettingsResponseDto>(item.CommandResponseData);
                response.FailedItems = data?.FailedItems;
                return response;
            }
            case CommandType.GETSETTINGS:
            {
                var response = item.ToCommandResponse<GetSettingsResponseDto>();
                var data = JsonConvert.DeserializeObject<GetSettingsResponseData>(item.CommandResponseData);
                response.OceanNextSettings = data?.OceanNextSettings;
                return response;
            }
            // AllEntitiesShredded falls back to false when there is no payload, so a response
            // without data reads as nothing shredded.
            case CommandType.MYBOXRESTART:
            {
                var response = item.ToCommandResponse<MyBoxRestartResponseDto>();
                var data = JsonConvert.DeserializeObject<MyBoxRestartResponseDto>(item.CommandResponseData);
                response.AllEntitiesShredded = data?.AllEntitiesShredded ?? false;
                return response;
            }
            case CommandType.TRUSTUSER:
            {
                var response = item.ToCommandResponse<TrustUserResponseDto>();
                var data = JsonConvert.DeserializeObject<TrustUserResponseDto>(item.CommandResponseData);
                response.UpdatedTrustDetails = data?.UpdatedTrustDetails;
                return response;
            }
            case CommandType.READMESSAGE:
            {
                var response = item.ToCommandResponse<ReadMessageResponseDto>();
                var data = JsonConvert.DeserializeObject<ReadMessageResponseDto>(item.CommandResponseData);
                response.MessagesRead = data?.MessagesRead;
                return response;
            }
            case CommandType.DELETEMESSAGE:
            {
                var response = item.ToCommandResponse<DeleteMessageResponseDto>();
                var data = JsonConvert.DeserializeObject<DeleteMessageResponseDto>(item.CommandResponseData);
                response.MessagesDeleted = data?.MessagesDeleted;
                return response;
            }
            case CommandType.CREATEFREETRIAL:
            {
                // The response type is SubscriptionDetailsResponseDto, not a type named after the
                // command. The payload is parsed into a second instance of it, and its fifteen
                // subscription fields are copied over.
                var response = item.ToCommandResponse<SubscriptionDetailsResponseDto>();
                var data = JsonConvert.DeserializeObject<SubscriptionDetailsResponseDto>(item.CommandResponseData);
                // A failed command has no payload ("null"); its response still goes out.
                if (data != null)
                {
                    response.SubscriptionId = data.SubscriptionId;
                    response.ProviderUserId = data.ProviderUserId;
                    response.ProviderPlanId = data.ProviderPlanId;
                    response.ProviderSubscriptionId = data.ProviderSubscriptionId;
                    response.CreatedTime = data.CreatedTime;
                    response.UpdateTime = data.UpdateTime;
                    response.EventType = data.EventType;
                    response.Status = data.Status;
                    response.StartTime = data.StartTime;
                    response.SubscriptionType = data.SubscriptionType;
                    response.NextBillingTime = data.NextBillingTime;
                    response.SubscriptionTenureType = data.SubscriptionTenureType;
                    response.SubscriptionProvider = data.SubscriptionProvider;
                    response.SubscriptionErrorCode = data.SubscriptionErrorCode;
                    response.ErrorMessage = data.ErrorMessage;
                }
                return response;
            }
            case CommandType.OCEANRESPONSEDATA:
                // A queue item that could not be read as a command is answered with the common
                // fields only.
                return item.ToCommandResponse<BaseCommandResponseDto>();
            // Reached by any CommandType without a case: the warning is logged, and the returned
            // exception is thrown here.
            default:
                throw LogNotImplemented(item.Command);
        }
    }

    /// <summary>
    /// Logs the unhandled command and returns a CommandNotImplementedException rather than throwing
    /// it. This lets the discard arm of CreateSyncCommand's switch expression and the throw
    /// statement in CreateSyncResponseDto both raise it. The value is taken as object, so
    /// CreateSyncCommand logs the raw queue value while CreateSyncResponseDto logs the item's
    /// CommandType.
    /// </summary>
    private CommandNotImplementedException LogNotImplemented(object command)
    {
        _logger.LogWarning($"Command {command} not implemented.");
        return new CommandNotImplementedException();
    }
}
