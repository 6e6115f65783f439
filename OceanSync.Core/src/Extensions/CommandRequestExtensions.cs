/*
 * Builds a command response of any requested type from a stored response item, copying its sync
 * time, command id, return code and return text.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Interfaces;

namespace OceanSync.Core.Extensions;

public static class CommandRequestExtensions
{
    public static T ToCommandResponse<T>(this OceanResponseItem responseItem) where T : ICommandResponse
    {
        // T needs a public parameterless constructor, otherwise creation fails at runtime.
        T response = Activator.CreateInstance<T>();

        response.DateTime = responseItem.SyncedAt;
        response.CommandId = responseItem.CommandId;
        response.ReturnCode = responseItem.ReturnCode;
        response.ReturnText = responseItem.ReturnText;
        
        return response;
    }
}
