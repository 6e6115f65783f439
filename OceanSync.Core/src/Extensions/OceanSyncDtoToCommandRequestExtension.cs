/*
 * Converts between sync DTOs and stored CommandRequest records. Going out, the whole DTO becomes
 * JSON in CommandRequestData; coming back, only the timestamp and command id are restored.
 */
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;
using Newtonsoft.Json;

namespace OceanSync.Core.Extensions;

public static class OceanSyncDtoToCommandRequestExtension
{
    /// <summary>
    /// Command stores the enum member's name, through ToString, rather than its number.
    /// </summary>
    public static CommandRequest ToCommandRequest(this BaseSyncDataTransferObject dto, CommandType commandType)
    {
        return new CommandRequest()
        {
            CommandId = dto.CommandId,
            DateTime = dto.DateTime,
            CommandRequestData = JsonConvert.SerializeObject(dto),
            Command = commandType.ToString()
        };
    }

    /// <summary>
    /// Builds T through its parameterless constructor, and Activator throws if T has none. It
    /// copies DateTime and CommandId only; the serialised payload in CommandRequestData is not read
    /// back.
    /// </summary>
    public static ISyncDto ToDto<T>(this CommandRequest cr) where T : ISyncDto
    {
        Guid.TryParse(cr.UserID, out var userId);
        T dto = (T)Activator.CreateInstance(typeof(T));
        dto.DateTime = cr.DateTime;
        dto.CommandId = cr.CommandId;

        return dto;
    }
}
