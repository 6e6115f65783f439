/*
 * Queues sign-in and sign-out as internal commands through the shared CommandHandler, each with a
 * fresh CommandId and the current UTC time.
 */
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Extensions;
using OceanSync.Core.Enums;

namespace OceanSync.DesktopApp.Models.Helpers
{
    public class InternalCommandCreator
    {
        private readonly CommandHandler _commandHandler;

        public InternalCommandCreator(CommandHandler commandHandler)
        {
            _commandHandler = commandHandler;
        }

        public async Task SignIn()
        {
            LoginCommandDto commandDto = new LoginCommandDto()
            {
                DateTime = DateTime.UtcNow,
                CommandId = Guid.NewGuid()
            };

            // The returned ack is discarded, so a refused or failed request, such as a login
            // already queued, is invisible to the caller.
            await _commandHandler.HandleCommandRequest(commandDto.ToCommandRequest(CommandType.LOGIN), true);
        }

        public async Task SignOut()
        {
            LogoutCommandDto commandDto = new LogoutCommandDto()
            {
                DateTime = DateTime.UtcNow,
                CommandId = Guid.NewGuid(),
            };

            await _commandHandler.HandleCommandRequest(commandDto.ToCommandRequest(CommandType.LOGOUT), true);
        }
    }
}
