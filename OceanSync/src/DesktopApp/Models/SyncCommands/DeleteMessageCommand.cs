/*
 * Sync command that deletes messages for a user in the cloud and then refreshes the local message
 * cache. The JSON payload stored by AddData is parsed into a DeleteMessageCommandDto, copied into
 * a DeleteMessageRequest and sent through the repository. The serialized response is returned to
 * the caller.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.Extensions;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Models.Interfaces;
using OceanSync.Models.Helpers;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.DTOs.OceanNext.Responses;
using OceanSync.Core.DTOs.OceanSync;

namespace OceanSync.DesktopApp.Models.SyncCommands
{
    public class DeleteMessageCommand : BaseSyncCommand
    {
        private readonly IRepository _repository;
        private readonly IAuthService _authService;
        private readonly ILogger<DeleteMessageCommand> _logger;

        public DeleteMessageCommand(
            ILogger<DeleteMessageCommand> logger,
            SyncCommandHelper syncCommandHelper,
            IRepository repository,
            IAuthService authService) : base(syncCommandHelper)
        {
            _logger = logger;
            _authService = authService;
            _repository = repository;
        }

        /// <summary>
        /// Delete messages
        /// </summary>
        /// <returns>Serialized delete message response</returns>
        /// <exception cref="NotLoggedInToCloudWithOceanNextUserException"></exception>
        /// <exception cref="ArgumentException">Missing required parameter</exception>
        public override async Task<string> Execute()
        {
            _logger.LogInformation("Executing DeleteMessage command");
            if (!_authService.IsLoggedInWithOceanNextUser())
                throw new NotLoggedInToCloudWithOceanNextUserException();

            var commandDto = JsonConvert.DeserializeObject<DeleteMessageCommandDto>(CommandRequestDto);
            // Only UserId is validated. MessagesToDelete is copied into the request unchanged,
            // even when it is empty or null.
            if (commandDto.UserId == Guid.Empty)
                throw new ArgumentException("Missing required parameter");

            var request = new DeleteMessageRequest()
            {
                UserId = commandDto.UserId,
                MessagesToDelete = commandDto.MessagesToDelete
            };
            DeleteMessageResponseDto? response = await _repository.SetDeleteMessage(request, null);

            // The cache refresh is awaited after the delete call whatever the response is, even
            // null. It receives CommandId as a string, whereas MessagesSyncJob passes null.
            await _repository.UpdateLocalMessagesCache(CommandId.ToString());

            return JsonConvert.SerializeObject(response);
        }
    }
}
