/*
 * Contract to read OceanNext requests from a stream, decode Base64 content, and write
 * acknowledgements or command responses keyed by command id.
 */
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;

namespace OceanSync.Models.Interfaces
{
    public interface IOceanNextCommunicationHandler
    {
        Task<string> RecieveRequest(StreamReader reader);
        Task<string> ConvertFromBase64(string base64Content);
        Task WriteAckResponse(StreamWriter sw, Guid commandId, CommandAckStatus CommandAckStatus);
        Task WriteCommandResponse(StreamWriter sw, Guid commandId, ICommandResponse commandResponse);
    }
}
