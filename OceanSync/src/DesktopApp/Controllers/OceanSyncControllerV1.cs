/*
 * Exposes the app's command API over HTTP and signs every reply it builds. Most actions turn the
 * bound request DTO into a command request tagged with one CommandType and hand it to
 * CommandHandler. Each of those actions then returns the resulting acknowledgement. A few actions
 * answer on their own instead: command status read from three sync-database tables, app version
 * and connectivity, the local user's id and profile with subscriptions fetched over HTTP, and
 * telemetry rows written straight to the sync database. Before returning 200, each action
 * serializes its reply body with JSON.NET, signs that text with the certificate from
 * CertificateHandler.GetCert, and puts the signature in the x-signature header. The two login
 * actions also set a registry flag and send a one-time EnableSignIn notification.
 */
using System.Web;
using Caliburn.Micro;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.Core.Extensions;
using OceanSync.Core.Model;
using OceanSync.DesktopApp.Controllers.Filters;
using OceanSync.DesktopApp.Models;
using OceanSync.DesktopApp.Models.Helpers;
using OceanSync.DesktopApp.Models.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using OceanSync.Core.DTOs.OceanNext;
using OceanSync.DesktopApp.Models.Factories;
using OceanSync.DesktopApp.Extensions;
using OceanSync.DesktopApp.Models.SyncCommands;
using OceanSync.DesktopApp.Helper;

namespace OceanSync.DesktopApp.Controllers
{
    /// <summary>
    /// Every action carries [DoNotAllowInvalid], and each route template is a single lowercase
    /// word; apart from the injected services, the class keeps no state between requests.
    /// </summary>
    public class OceanSyncControllerV1 : ControllerBase
    {
        /// <summary>
        /// Sync database: holds the QueueItem, ResponseItem and CompletedItem tables read by
        /// getcommandstatus and the TelemetricsData table written by sendtelemetricdata.
        /// </summary>
        private readonly SyncDbContext _dbContext;
        /// <summary>
        /// Read only by getoceansyncinfo, which reports its connection string; that action
        /// tolerates a null value here.
        /// </summary>
        private readonly OceanNextDbContext _NextDbContext;
        /// <summary>
        /// Answers whether a cloud login exists and supplies the local user record used by
        /// getuserid, getuserinfo and sendtelemetricdata.
        /// </summary>
        private readonly IAuthService _authService;
        /// <summary>
        /// Used for the internet and cloud connectivity checks and for the subscriptions request in
        /// getuserinfo.
        /// </summary>
        private readonly IHttpService _httpService;

        private readonly IRepository _repository;
        /// <summary>
        /// Executes every forwarded command; the actions only wrap its acknowledgement with a
        /// signature header.
        /// </summary>
        private readonly CommandHandler _commandHandler;
        private readonly ILogger<OceanSyncControllerV1> _logger;
        private readonly IMyBoxService _myBoxService;
        /// <summary>
        /// Builds the acknowledgement for telemetry, the one action that stores data itself instead
        /// of going through the command handler.
        /// </summary>
        private readonly OceanCommandFactory _oceanCommandFactory;
        /// <summary>
        /// Receives the EnableSignIn message sent after the first successful pass through a login
        /// action.
        /// </summary>
        private readonly INotificationService _notificationService;

        /// <summary>
        /// Stores each dependency exactly as the dependency injection container supplies it.
        /// </summary>
        public OceanSyncControllerV1(SyncDbContext dbContext, IAuthService authService, IHttpService httpService,
            CommandHandler commandHandler, IRepository repository, ILogger<OceanSyncControllerV1> logger, 
            IMyBoxService myBoxService, OceanNextDbContext nextDbContext, OceanCommandFactory oceanCommandFactory,
            INotificationService notificationService)
        {
            _dbContext = dbContext;
            _authService = authService;
            _httpService = httpService;
            _repository = repository;
            _commandHandler = commandHandler;
            _logger = logger;
            _myBoxService = myBoxService;
            _NextDbContext = nextDbContext;
            _oceanCommandFactory = oceanCommandFactory;
            _notificationService = notificationService;
        }

        /// <summary>
        /// GET with query-string binding; this is the shape most actions here follow: convert,
        /// forward, sign, return.
        /// </summary>
        [HttpGet("echo")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> GetEcho([FromQuery] EchoDto dto)
        {
            // ToCommandRequest copies the DTO into a command request and stamps it with ECHO; the
            // command type alone decides which command the handler runs.
            var request = dto.ToCommandRequest(CommandType.ECHO);
            // Every forwarding action in this controller passes false as the second argument.
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            // The signature covers JsonConvert's default serialization of the ack, while Ok()
            // writes the body through the MVC output formatter. A client checking the header must
            // therefore get the same text from both, so changing formatter settings or the ack's
            // serialization attributes can break verification.
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            // Headers.Add throws if the key already exists, so each action adds x-signature
            // exactly once per response.
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// POST with a JSON body; the body is forwarded unchanged as an ENABLEDEBUG command.
        /// </summary>
        [HttpPost("enabledebug")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostEnableDebugCommand([FromBody] EnableDebugCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.ENABLEDEBUG);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// POST with a JSON body; the body is forwarded as an EXPOSURELOGS command and only the
        /// acknowledgement is returned.
        /// </summary>
        [HttpPost("exposurelogs")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostExposureLogsCommand([FromBody] ExposureLogsCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.EXPOSURELOGS);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// Looks the requested command up locally rather than forwarding it, and returns a status
        /// response instead of a CommandAck.
        /// </summary>
        [HttpGet("getcommandstatus")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<GetCommandStatusResponseDto>> GetGetCommandStatusCommand([FromQuery] GetCommandStatusCommandDto dto)
        {

            // The three lookups are awaited one after another because an EF Core context does not
            // allow concurrent queries. With duplicate rows, FirstOrDefault picks one unordered
            // match.
            var queueItem = await _dbContext.QueueItem.Where(x=>x.CommandId == dto.GetStatusCommandId).FirstOrDefaultAsync();
            var completedItem = await _dbContext.CompletedItem.Where(x=>x.CommandId == dto.GetStatusCommandId).FirstOrDefaultAsync();
            var cr = await _dbContext.ResponseItem.Where(x=>x.CommandId == dto.GetStatusCommandId).FirstOrDefaultAsync();
            // Stays NOTFOUND when no table has the id; the reply is still OK and Response stays
            // unset.
            string status = "NOTFOUND";
            var responsedata = new GetCommandStatusResponseData();
            if (queueItem != null)
            {
               status = "NOTSTARTED";
            }
            // Later checks overwrite earlier ones, giving the order COMPLETED over PENDING over
            // NOTSTARTED. For example, an id present in QueueItem and ResponseItem but not
            // CompletedItem reports PENDING.
            if (cr != null)
            {
                status = "PENDING";
            }
            // Only a completed command carries a response payload, taken from the stored
            // CommandResponseDto.
            if (completedItem != null)
            {
                status = "COMPLETED";
                responsedata.Response = completedItem.CommandResponseDto;
            }

            // RequestedCommandId echoes the id being asked about, while CommandId in the reply is
            // the id of this status request itself.
            responsedata.RequestedCommandId = dto.GetStatusCommandId;
            responsedata.Status = status;
            // ReturnCode is OK whenever the lookup ran, including NOTFOUND. The outcome of
            // the command is carried in Status, not in ReturnCode.
            var myDto = new GetCommandStatusResponseDto()
            {
                DateTime = DateTime.UtcNow,
                CommandId = dto.CommandId,
                RequestedCommandId = responsedata.RequestedCommandId,
                Response = responsedata.Response,
                Status = responsedata.Status,
                ReturnCode = CommandResponseStatus.OK.ToString(),
                ReturnText = ""
            };
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(myDto));
            Response.Headers.Add("x-signature",signature);
            return Ok(myDto);
        }
        
        /// <summary>
        /// GET with query binding, forwarded as GETMESSAGES; the messages themselves are not in
        /// this reply, only the acknowledgement.
        /// </summary>
        [HttpGet("getmessages")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> GetGetMessagesCommand([FromQuery] GetMessagesCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.GETMESSAGES);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// GET with query binding, forwarded as GETCLOUDSYNCNOTIFICATIONS.
        /// </summary>
        [HttpGet("getcloudsyncnotifications")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> GetGetCloudSyncNotificationsCommand([FromQuery] GetCloudSyncNotificationsCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.GETCLOUDSYNCNOTIFICATIONS);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }
        
        /// <summary>
        /// GET with query binding, forwarded as GETNEWS.
        /// </summary>
        [HttpGet("getnews")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> GetGetNewsCommand([FromQuery] GetNewsCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.GETNEWS);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// Binds a CommandRequest-named type rather than a Dto type, but follows the same
        /// convert-forward-sign path with GETCLOUDSYNCINFO.
        /// </summary>
        [HttpGet("getcloudsyncinfo")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> GetGetCloudSyncInfoCommand([FromQuery] GetCloudSyncInfoCommandRequest dto)
        {
            var request = dto.ToCommandRequest(CommandType.GETCLOUDSYNCINFO);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// Builds the info reply directly from local facts and two connectivity probes, without the
        /// command handler.
        /// </summary>
        [HttpGet("getoceansyncinfo")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<GetOceanSyncInfoResponseDto>> GetGetOceanSyncInfoCommand([FromQuery] GetOceanSyncInfoCommandDto dto)
        {
            // The cloud check is started without awaiting, so it runs while the internet check is
            // awaited; its result is awaited inside the initializer below.
            var checkCloudConnectionTask = _httpService.CheckOceanCloudConnection(10);
            var hasInternetConnection = await _httpService.CheckInternetConnection();
            // Reports the entry assembly's version, so the value depends on which executable hosts
            // the controller, not on this library.
            var version = Assembly.GetEntryAssembly().GetName().Version;


            // When the context is null, the path is null; otherwise the reply carries the whole
            // connection string as EF Core returns it, not a parsed file path.
            var oceanNextDatabasePath = _NextDbContext?.Database.GetConnectionString();

            var myDTO = new GetOceanSyncInfoResponseDto()
            {
                DateTime = DateTime.UtcNow,
                CommandId = dto.CommandId,
                ReturnCode = CommandResponseStatus.OK.ToString(),
                ReturnText = "",
                OceanSyncVersion = version?.ToString(),
                ConnectedCloud = await checkCloudConnectionTask,
                ConnectedInternet = hasInternetConnection,
                OceanNextDatabasePath = oceanNextDatabasePath
            };
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(myDTO));
            Response.Headers.Add("x-signature",signature);
            return Ok(myDTO);
        }


        /// <summary>
        /// Resolves the user id from local auth state only, and returns one of three outcomes: not
        /// logged in, unparsable id, or OK with the id.
        /// </summary>
        [HttpGet("getuserid")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<GetUserIdResponseDto>> GetGetUserIdCommand([FromQuery] GetUserIdCommandDto dto)
        {
            GetUserIdResponseDto myDTO;
            // A FAIL reply is still returned with status 200 and a signature; the outcome is
            // carried in ReturnCode and ReturnText, and UserId is left unset.
            if (!_authService.IsLoggedIn())
            {
                myDTO = new GetUserIdResponseDto()
                {
                    DateTime = DateTime.UtcNow,
                    CommandId = dto.CommandId,
                    ReturnText = "Not logged in to cloud.",
                    ReturnCode = CommandResponseStatus.FAIL.ToString()
                };
            }
            else
            {

                var user = _authService.GetLocalUser();
                // TryParse returns false for null, empty or non-GUID text, so any such stored id
                // gives the "Invalid local user id." FAIL reply instead of an exception.
                if (!Guid.TryParse(user.UserId, out var userId))
                {
                    myDTO = new GetUserIdResponseDto()
                    {
                        DateTime = DateTime.UtcNow,
                        CommandId = dto.CommandId,
                        ReturnText = "Invalid local user id.",
                        ReturnCode = CommandResponseStatus.FAIL.ToString()
                    };
                }
                else
                {
                    myDTO = new GetUserIdResponseDto()
                    {
                        DateTime = DateTime.UtcNow,
                        CommandId = dto.CommandId,
                        ReturnText = "",
                        ReturnCode = CommandResponseStatus.OK.ToString(),
                        UserId = userId
                    };
                }
            }

            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(myDTO));
            Response.Headers.Add("x-signature",signature);
            return Ok(myDTO);
        }


        /// <summary>
        /// Combines the local user profile with subscription details fetched from the cloud for
        /// each call.
        /// </summary>
        [HttpGet("getuserinfo")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<GetUserInfoResponseDto>> GetGetUserInfoCommand([FromQuery] GetUserInfoCommandDto dto)
        {
            GetUserInfoResponseDto myDTO;
            if (!_authService.IsLoggedIn())
            {
                myDTO = new GetUserInfoResponseDto()
                {
                    DateTime = DateTime.UtcNow,
                    CommandId = dto.CommandId,
                    ReturnCode = CommandResponseStatus.FAIL.ToString(),
                    ReturnText = "Not logged in to cloud."
                };
            }
            else
            {
                var user = _authService.GetLocalUser();
                ServiceInfo serviceInfo = new ServiceInfo()
                {
                    ServiceInfoItems = new List<ServiceInfoItem>()
                };
                // The command id, as a string, is passed along as the second argument of the GET
                // to /api/subscriptions/details.
                var subscriptions =
                    await _httpService.GetAsJsonAsync<List<SubscriptionDetailsDto>>($"/api/subscriptions/details", dto.CommandId.ToString());
                // Each subscription becomes one ServiceInfoItem: SubscriptionType maps to
                // GroupName and NextBillingTime maps to AvailableUntil. Two subscriptions give two
                // items, and an empty list gives an OK reply with no items.
                foreach (var sub in subscriptions)
                {
                    serviceInfo.ServiceInfoItems.Add(new ServiceInfoItem()
                    {
                        GroupName = sub.SubscriptionType,
                        AvailableUntil = sub.NextBillingTime,
                        SubscriptionTenureType = sub.SubscriptionTenureType
                    });
                }
                myDTO = new GetUserInfoResponseDto()
                {
                    DateTime = DateTime.UtcNow,
                    CommandId = dto.CommandId,
                    ReturnCode = CommandResponseStatus.OK.ToString(),
                    ReturnText = "",
                    DisplayName = user.Name,
                    Firstname = user.GivenName,
                    Lastname = user.FamilyName,
                    Email = user.Email,
                    ServiceInfo = serviceInfo,
                    Company = user.CompanyName
                };
            }
            
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(myDTO));
            Response.Headers.Add("x-signature",signature);
            return Ok(myDTO);
        }


        /// <summary>
        /// GET with query binding, forwarded as GETSETTINGS; the settings are not in this reply.
        /// </summary>
        [HttpGet("getsettings")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> GetGetSettingsCommand([FromQuery] GetSettingsCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.GETSETTINGS);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// POST with a JSON body, forwarded as GUIDEVICES.
        /// </summary>
        [HttpPost("guidevices")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostGuiDevicesCommand([FromBody] GuiDevicesCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.GUIDEVICES);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// POST forwarded as MYBOXPUSHALL; the controller itself does not touch the injected MyBox
        /// service.
        /// </summary>
        [HttpPost("myboxpushall")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostMyBoxPushAllCommand([FromBody] MyBoxPushAllCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.MYBOXPUSHALL);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// POST forwarded as MYBOXPULLALL.
        /// </summary>
        [HttpPost("myboxpullall")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostMyBoxPullAllCommand([FromBody] MyBoxPullAllCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.MYBOXPULLALL);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// POST forwarded as MYBOXDEVICEACTIVATION; its progress is queried through
        /// myboxdeviceactivationstatus.
        /// </summary>
        [HttpPost("myboxdeviceactivation")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostMyBoxDeviceActivationCommand([FromBody] MyBoxDeviceActivationCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.MYBOXDEVICEACTIVATION);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// GET with query binding, forwarded as MYBOXDEVICEACTIVATIONSTATUS.
        /// </summary>
        [HttpGet("myboxdeviceactivationstatus")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> GetMyBoxDeviceActivationStatusCommand([FromQuery] MyBoxDeviceActivationStatusCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.MYBOXDEVICEACTIVATIONSTATUS);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// POST forwarded as MYBOXSHAREENTITY; only the parameter name differs from the common
        /// pattern.
        /// </summary>
        [HttpPost("myboxshareentity")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostMyBoxShareEntityCommand([FromBody] MyBoxShareEntityCommandDto myBoxShareEntityCommandDto)
        {
            var request = myBoxShareEntityCommandDto.ToCommandRequest(CommandType.MYBOXSHAREENTITY);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        [HttpPost("login")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostLoginCommand([FromBody] LoginCommandDto dto)
        {
            // The registry step below runs after forwarding whatever the acknowledgement reports,
            // so a failed login still sets the flag and sends the notification the first time.
            var request = dto.ToCommandRequest(CommandType.LOGIN);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            // Because the flag is written as 1 right after the check, EnableSignIn is sent only
            // on the first login while the flag is zero or below. Later logins leave both alone.
            // The reply was already signed above, so this step does not change what was signed.
            if (RegistryHelper.ReadIntFromOceanSyncRegistry("ConnectedToNext") <= 0)
            {
                RegistryHelper.WriteIntToOceanSyncRegistry("ConnectedToNext",1);
                _notificationService.SendMessage(NotificationActionMessage.EnableSignIn);
            }
            return Ok(commandAck);
        }
        /// <summary>
        /// POST forwarded as LOGINPASSWORD; otherwise it works like the login action above.
        /// </summary>
        [HttpPost("loginpassword")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostLoginPasswordCommand([FromBody] LoginPasswordCommandRequest dto)
        {
            var request = dto.ToCommandRequest(CommandType.LOGINPASSWORD);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            // Shares the ConnectedToNext flag with the login action, so whichever of the two runs
            // first sends EnableSignIn and the other then skips it.
            if (RegistryHelper.ReadIntFromOceanSyncRegistry("ConnectedToNext") <= 0)
            {
                RegistryHelper.WriteIntToOceanSyncRegistry("ConnectedToNext",1);
                _notificationService.SendMessage(NotificationActionMessage.EnableSignIn);
            }
            return Ok(commandAck);
        }

        /// <summary>
        /// POST forwarded as LOGOUT; it leaves the ConnectedToNext flag as it is, so a later login
        /// does not send EnableSignIn again.
        /// </summary>
        [HttpPost("logout")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostLogoutCommand([FromBody] LogoutCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.LOGOUT);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// POST forwarded as METERINFO.
        /// </summary>
        [HttpPost("meterinfo")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostMeterInfo([FromBody] MeterInfoDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.METERINFO);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// POST forwarded as OPENDEBUG.
        /// </summary>
        [HttpPost("opendebug")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostOpenDebugCommand([FromBody] OpenDebugCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.OPENDEBUG);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// POST forwarded as SUPPORTFILES.
        /// </summary>
        [HttpPost("supportfiles")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostSupportFilesCommand([FromBody] SupportFilesCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.SUPPORTFILES);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }
        
        /// <summary>
        /// Stores telemetry locally instead of forwarding it to the CommandHandler. Every failure
        /// still returns 200 with a signed FAIL acknowledgement.
        /// </summary>
        [HttpPost("sendtelemetricdata")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostTelemetricsCommand([FromBody] TelemetricsCommandDto dto)
        {
            try
            {
                // An empty UserId is filled from the local user. If no local user exists it stays
                // Guid.Empty, and a stored id that is not a GUID makes Guid.Parse throw, which
                // ends in the FAIL reply.
                if (dto.UserId == Guid.Empty)
                {
                    var user = _authService.GetLocalUser();
                    dto.UserId = user != null ? Guid.Parse(user.UserId) : Guid.Empty;
                }

                // All entities from the DTO are added and saved in one SaveChangesAsync call,
                // which EF Core runs in a single transaction for relational providers, so either
                // all rows are stored or none.
                _dbContext.TelemetricsData.AddRange(dto.ToEntities());
                await _dbContext.SaveChangesAsync();
                // The acknowledgement comes from the factory with the request's own CommandId and
                // OK status.
                var commandAck = _oceanCommandFactory.CreateAckResponse(dto.CommandId, CommandAckStatus.OK);

                
                var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
                Response.Headers.Add("x-signature",signature);
                return Ok(commandAck);
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message);
                // The FAIL acknowledgement keeps the request's CommandId, so the caller can match
                // it, and is signed the same way as the OK reply.
                var commandAck = _oceanCommandFactory.CreateAckResponse(dto.CommandId, CommandAckStatus.FAIL);
                var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
                Response.Headers.Add("x-signature",signature);
                return Ok(commandAck);
            }
           
        }

        /// <summary>
        /// POST forwarded as SETSETTINGS; the counterpart of getsettings.
        /// </summary>
        [HttpPost("setsettings")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostSetSettingsCommand([FromBody] SetSettingsCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.SETSETTINGS);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }
        
        
        /// <summary>
        /// POST forwarded as MYBOXRESTART.
        /// </summary>
        [HttpPost("myboxrestart")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostMyBoxRestartCommand([FromBody] MyBoxRestartCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.MYBOXRESTART);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }
        
        /// <summary>
        /// POST forwarded as TRUSTUSER.
        /// </summary>
        [HttpPost("trustuser")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostTrustUserCommand([FromBody] TrustUserCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.TRUSTUSER);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }
        
        /// <summary>
        /// POST forwarded as READMESSAGE.
        /// </summary>
        [HttpPost("readmessage")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostReadMessageCommand([FromBody] ReadMessageCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.READMESSAGE);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }
        
        /// <summary>
        /// POST forwarded as DELETEMESSAGE.
        /// </summary>
        [HttpPost("deletemessage")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostDeleteMessageCommand([FromBody] DeleteMessageCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.DELETEMESSAGE);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }

        /// <summary>
        /// POST forwarded as CREATEFREETRIAL; like every forwarding action, it returns 200 with the
        /// signed acknowledgement whatever status the acknowledgement holds.
        /// </summary>
        [HttpPost("createfreetrial")]
        [DoNotAllowInvalid]
        public async Task<ActionResult<CommandAck>> PostCreateFreeTrialCommand([FromBody] CreateFreeTrialCommandDto dto)
        {
            var request = dto.ToCommandRequest(CommandType.CREATEFREETRIAL);
            var commandAck = await _commandHandler.HandleCommandRequest(request, false);
            var signature = DtoDataValidator.SignStringData(CertificateHandler.GetCert(),JsonConvert.SerializeObject(commandAck));
            Response.Headers.Add("x-signature",signature);
            return Ok(commandAck);
        }
        
    }
}
