/*
 * Frames each message as one text line. An incoming line is Base64-decoded and read as UTF-8. Acks
 * and command responses are serialized to JSON, encoded the same way, written as one line and
 * flushed.
 */
using System.Text;
using Newtonsoft.Json;
using OceanSync.Core.Data.OceanCommands;
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;
using OceanSync.Models.Interfaces;

namespace OceanSync.Models.Services
{
    /// <summary>
    /// Line protocol on a stream: each request, ack and response is one line of Base64-encoded
    /// UTF-8 JSON.
    /// </summary>
    public class OceanNextCommunicationBase64Handler : IOceanNextCommunicationHandler
    {
        public async Task<string> RecieveRequest(StreamReader reader)
        {
            var line = await reader.ReadLineAsync();
            // A null line means the stream has ended and is passed through undecoded. Text that is
            // not valid Base64 makes Convert.FromBase64String throw.
            return line == null ? null : await ConvertFromBase64(line);
        }

        public Task<string> ConvertFromBase64(string base64Content)
        {
            return Task.FromResult(Encoding.UTF8.GetString(Convert.FromBase64String(base64Content)));
        }

        public async Task WriteAckResponse(StreamWriter sw, Guid commandId, CommandAckStatus CommandAckStatus)
        {
            // AckStatus carries the enum member's name as text, and the time is UTC.
            var ack = new CommandAck
            {
                CommandId = commandId,
                AckStatus = CommandAckStatus.ToString(),
                DateTime = DateTime.UtcNow
            };
            await WriteLine(sw, ack);
        }

        public async Task WriteCommandResponse(StreamWriter sw, Guid commandId, ICommandResponse commandResponse)
        {
            // The caller's response object is changed in place, so it carries the id of the
            // request it answers.
            commandResponse.CommandId = commandId;
            await WriteLine(sw, commandResponse);
        }

        private static async Task WriteLine(StreamWriter sw, object value)
        {
            var json = JsonConvert.SerializeObject(value);
            await sw.WriteLineAsync(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
            // Flushing pushes the line out at once instead of leaving it in the writer's buffer.
            await sw.FlushAsync();
        }
    }
}
