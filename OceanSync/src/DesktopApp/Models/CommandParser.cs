/*
 * Turns queue item text into command objects and back, using Newtonsoft.Json for JSON and
 * XmlSerializer for XML, and hands whole queue items to SyncCommandFactory to build an
 * ISyncCommand. The JSON deserializers have no error handling, so malformed input surfaces as an
 * exception to the caller; only TryExtractCommandId catches failures and reports them as false.
 * The class keeps no state beyond its logger and factory.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Core.Interfaces;
using OceanSync.DesktopApp.Models.Factories;
using OceanSync.DesktopApp.Models.Interfaces;
using System.IO;

namespace OceanSync.DesktopApp.Models;

public class CommandParser
{
    private readonly ILogger<CommandParser> _logger;
    private readonly SyncCommandFactory _syncCommandFactory;

    public CommandParser(ILogger<CommandParser> logger, SyncCommandFactory syncCommandFactory)
    {
        _logger = logger;
        _syncCommandFactory = syncCommandFactory;
    }

    public T? DeserializeJsonOceanCommand<T>(string content) where T : IOceanCommand
    {
        _logger.LogDebug($"Parsing Json CommandRequest", content);
#pragma warning disable CS8603 // Possible null reference return.
        // The result is whatever JsonConvert yields; a JSON literal null gives default(T) despite
        // the non-nullable local, and malformed JSON throws out of this method.
        T oceanCommand = JsonConvert.DeserializeObject<T>(content);
#pragma warning restore CS8603 // Possible null reference return.
        _logger.LogDebug($"Parsed Json CommandRequest", oceanCommand);
        return oceanCommand;
    }

    public T? DeserializeJsonString<T>(string content)
    {
        _logger.LogDebug($"Parsing Json string", content);
        T? deserializeObject = JsonConvert.DeserializeObject<T>(content);
        _logger.LogDebug($"Parsed Json string", deserializeObject);
        return deserializeObject;
    }

    /// <summary>
    /// Attempts to extract the CommandId from the content of the queue item by deserializing it
    /// </summary>
    public bool TryExtractCommandId(string content, out Guid commandId)
    {
        _logger.LogDebug($"Extracting CommandId", content);
        try
        {
            // Any failure is caught below, including content "null": commandRequest is then null
            // and reading CommandId throws, which ends up as false.
            var commandRequest = JsonConvert.DeserializeObject<CommandRequest>(content);
            commandId = commandRequest.CommandId;
            _logger.LogDebug($"Extracted CommandId", commandId);
            // A document that parses but has no CommandId leaves Guid.Empty, so it also counts as
            // failure while still writing Guid.Empty to commandId.
            return Guid.Empty != commandId;
        }
        catch
        {
            commandId = Guid.Empty;
            return false;
        }
    }


    /// <summary>
    /// This method parses the ISyncCommand from the Ocean Queue Item.
    /// </summary>
    /// <param name="item">Ocean Queue Item containing the command to be parsed</param>
    /// <returns>The ISyncCommand created from the item</returns>
    public ISyncCommand ParseJsonQueueItemData(OceanQueueItem item)
    {
        // All queue item interpretation lives in the factory; this method adds nothing to it.
        return _syncCommandFactory.CreateSyncCommand(item);
    }

    public string SerializeXmlString<T>(T oceanCommand)
    {
        using StringWriter outputStringWriter = new StringWriter();
        // The serializer is built from the runtime type rather than T, so a derived command is
        // written with its own members; a null oceanCommand throws here.
        var serializer = new System.Xml.Serialization.XmlSerializer(oceanCommand.GetType());
        serializer.Serialize(outputStringWriter, oceanCommand);
        return outputStringWriter.ToString();
    }

    public string SerializeJsonString<T>(T oceanCommand)
    {
        // Default Newtonsoft settings apply, so the JSON shape follows the object's own attributes
        // only.
        return JsonConvert.SerializeObject(oceanCommand);
    }
}
