/*
 * Uploads meter information on behalf of a logged-in OceanNext user. Execute refuses the call
 * unless that user is logged in, deserializes the request into a meter plus a timestamp, stamps
 * the meter's LastUsed with that timestamp, and validates serial number and model. It then sends
 * the meter to the repository tagged with the command id and returns the repository's result
 * wrapped as JSON.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;
using System;
using System.Threading.Tasks;

namespace OceanSync.DesktopApp.Models.SyncCommands
{
    public class MeterInfoCommand : BaseSyncCommand
    {
        private readonly ILogger<MeterInfoCommand> _logger;
        private readonly IRepository _repositoy;
        private readonly IAuthService _authService;
        public MeterInfoCommand(
            ILogger<MeterInfoCommand> logger,
            SyncCommandHelper syncCommandHelper,
            IRepository repository,
            IAuthService authService) : base(syncCommandHelper)
        {
            _logger = logger;
            _repositoy = repository;
            _authService = authService;
        }

        public override async Task<string> Execute()
        {
            _logger.LogInformation("Executing Put MeterInfo command");

            if (!_authService.IsLoggedInWithOceanNextUser())
            {
                throw new NotLoggedInToCloudWithOceanNextUserException();
            }

            var commandRequest = JsonConvert
                .DeserializeObject<MeterInfoDto>(CommandRequestDto);

            //Patch meter issue where we had no LastUsed on the meter that Machine Agent was allowing to log
            commandRequest.Meter.LastUsed = commandRequest.DateTime;

            // A null or empty SerialNumber or Model is logged as a warning and rejected with
            // ArgumentException before anything is sent.
            if (string.IsNullOrEmpty(commandRequest.Meter.SerialNumber) || string.IsNullOrEmpty(commandRequest.Meter.Model))
            {
                _logger.LogWarning("{SerialNumber} or {TypeId} is invalid. CommandRequestDto",
                    commandRequest.Meter.SerialNumber, commandRequest.Meter.Model);

                throw new ArgumentException("SerialNumber or TypeId is invalid");
            }


            // The command id goes along as a string; the returned meter model is what the caller
            // receives.
            var result = await _repositoy.SendMeterInfo(commandRequest.Meter, CommandId.ToString());

            var response = new MeterInfoResponseData { MeterModel = result };

            return JsonConvert.SerializeObject(response);
        }
    }

    /// <summary>
    /// Response shape serialized by Execute; under Newtonsoft's default settings its property name
    /// MeterModel becomes the JSON key.
    /// </summary>
    public class MeterInfoResponseData
    {
        public MeterModelResponseDTO MeterModel { get; set; }
    }
}
