/*
 * Checks an incoming command request and, if it passes, stores it as a queue row and notifies the
 * sync server. HandleCommandRequest runs the sign-in/sign-out conflict check, builds the queue
 * item through the factory, marks whether it is internal, runs the duplicate checks and then
 * saves. Every outcome becomes a CommandAck for the same CommandId. The checks reject a request by
 * throwing specific exceptions, which the handler maps to ack statuses. The queue, response and
 * completed tables on the shared SyncDbContext are the state they consult.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Core.Enums;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Helper;
using OceanSync.DesktopApp.Models.Factories;
using OceanSync.DesktopApp.Models.Interfaces;

namespace OceanSync.DesktopApp.Models.Helpers
{
    public class CommandHandler
    {
        private readonly SyncDbContext _dbContext;
        private readonly OceanQueueItemFactory _oceanQueueItemFactory;
        private readonly OceanCommandFactory _oceanCommandFactory;
        private readonly ISyncServer _syncHttpServer;
        private readonly ILogger<CommandHandler> _logger;

        public CommandHandler(
            SyncDbContext dbContext,
            OceanQueueItemFactory oceanQueueItemFactory,
            OceanCommandFactory oceanCommandFactory,
            ISyncServer syncHttpServer,
            ILogger<CommandHandler> logger)
        {
            _dbContext = dbContext;
            _oceanQueueItemFactory = oceanQueueItemFactory;
            _oceanCommandFactory = oceanCommandFactory;
            _syncHttpServer = syncHttpServer;
            _logger = logger;
        }

        /// <summary>
        /// Order matters: sign-in/sign-out conflicts are checked before duplicates, so a second
        /// login gets LOGIN_ALREADY_IN_PROGRESS rather than DUPLICATE_CID. Nothing reaches the queue table
        /// unless every check passes.
        /// </summary>
        public async Task<CommandAck> HandleCommandRequest(CommandRequest cr, bool InternalCommand = false)
        {
            try
            {
                await CheckAuthenticationStatus(cr);

                OceanQueueItem oceanQueueItem = _oceanQueueItemFactory.CreateOceanQueueItem(cr, cr.CommandRequestData);
                // This flag must be set before the duplicate check, which allows an internal item
                // only once per command name.
                oceanQueueItem.InternalCommand = InternalCommand;

                await CheckForDuplicateItems(oceanQueueItem);

                await AddQueueItemToDb(oceanQueueItem);

                return _oceanCommandFactory.CreateAckResponse(cr.CommandId, CommandAckStatus.OK);
            }
            catch (LoginAlreadyInProgressException)
            {
                // A second login also asks WindowHelper to bring the window titled "melmeRio
                // login" to the front before the refusal ack is returned.
                WindowHelper.FocusAndBringWindowToTop("melmeRio login");
                return _oceanCommandFactory.CreateAckResponse(cr.CommandId, CommandAckStatus.LOGIN_ALREADY_IN_PROGRESS);
            }
            catch (LogoutAlreadyInProgressException)
            {
                return _oceanCommandFactory.CreateAckResponse(cr.CommandId, CommandAckStatus.LOGOUT_ALREADY_IN_PROGRESS);
            }
            catch (DuplicateCommandException e)
            {
                _logger.LogInformation(e, "Error. Duplicate command found");
                return _oceanCommandFactory.CreateAckResponse(cr.CommandId, CommandAckStatus.DUPLICATE_CID);
            }
            catch (Exception e)
            {
                // Any other failure, including factory or save errors, is logged and acknowledged
                // as FAIL instead of propagating.
                _logger.LogWarning(e, "Error when queueing command");
                return _oceanCommandFactory.CreateAckResponse(cr.CommandId, CommandAckStatus.FAIL);
            }
        }

        private async Task AddQueueItemToDb(OceanQueueItem oceanQueueItem)
        {
            await _dbContext.QueueItem.AddAsync(oceanQueueItem);
            // Saving comes before the notification, so the server is told only about rows that are
            // already committed.
            await _dbContext.SaveChangesAsync();

            // The task is not awaited, so the ack is returned without waiting for the server, and
            // any exception thrown by OnQueueItemAdded does not reach HandleCommandRequest's catch
            // blocks.
            Task.Run(() => _syncHttpServer.OnQueueItemAdded(oceanQueueItem));
        }

        private async Task CheckAuthenticationStatus(CommandRequest cr)
        {
            Guid commandId = cr.CommandId;

            // Check if any log in or log out command is in inprogress
            string loginCommandStr = CommandType.LOGIN.ToString();
            string logoutCommandStr = CommandType.LOGOUT.ToString();

            // Login check
            if (cr.Command == loginCommandStr)
            {
                // Any LOGIN row still in the queue table counts as in progress, whatever its
                // CommandId. Commands are matched by the CommandType name string.
                var inprogressItem = await _dbContext.QueueItem.Where(x => x.Command == loginCommandStr).FirstOrDefaultAsync();
                if (inprogressItem != null)
                {
                    _logger.LogDebug("Login command already in queue: " + commandId);
                    throw new LoginAlreadyInProgressException();
                }
            }

            // Logout check
            if (cr.Command == logoutCommandStr)
            {
                // The same rule applies to LOGOUT. A request that is neither command passes
                // without a query.
                var inprogressItem = await _dbContext.QueueItem.Where(x => x.Command == logoutCommandStr).FirstOrDefaultAsync();
                if (inprogressItem != null)
                {
                    _logger.LogDebug("Logout command already in queue: " + commandId);
                    throw new LogoutAlreadyInProgressException();
                }
            }
        }

        /// <summary>
        /// Throws DuplicateCommandException on the first conflict it finds and returns normally
        /// otherwise. It only reads, so calling it changes nothing.
        /// </summary>
        public async Task CheckForDuplicateItems(OceanQueueItem oceanQueueItem)
        {
            Guid commandId = oceanQueueItem.CommandId;
            CommandType commandType = CommandHelper.ToCommandType(oceanQueueItem.Command);

            // Check duplicates for system commands, There should be only one.
            if (oceanQueueItem.InternalCommand || 
                commandType == CommandType.EXPOSURESTATECHECK || 
                commandType == CommandType.EXPOSUREDATABASEUPLOAD ||
                commandType == CommandType.EXPOSURELOGUPLOAD )
            {
                // For internal commands and the three exposure types, any queued row with the same
                // command string blocks the new one, so at most one of each waits at a time. Other
                // command types may queue repeatedly under different ids.
                if (_dbContext.QueueItem.Any(x => x.Command == oceanQueueItem.Command))
                {
                    _logger.LogDebug("Command type already exist in QueueItem: " + commandId);
                    throw new DuplicateCommandException("Command type already exist in QueueItem");
                }
            }

            // The CommandId is then checked in the queue, response and completed tables, in that
            // order, so an id already used is refused even after its command has finished.
            if (await _dbContext.QueueItem.AnyAsync(x => x.CommandId == commandId))
            {
                _logger.LogDebug("CommandId already exist in QueueItem: " + commandId);
                throw new DuplicateCommandException("CommandId already exist in QueueItem");
            }

            if (await _dbContext.ResponseItem.AnyAsync(x => x.CommandId == commandId))
            {
                _logger.LogDebug("CommandId already exist in ResponseItem: " + commandId);
                throw new DuplicateCommandException("CommandId already exist in ResponseItem");
            }

            if (await _dbContext.CompletedItem.AnyAsync(x => x.CommandId == commandId))
            {
                _logger.LogDebug("CommandId already exist in CompletedItem: " + commandId);
                throw new DuplicateCommandException("CommandId already exist in CompletedItem");
            }
        }
    }
}
