/*
 * Contract to send command responses and events to OceanNext, each with a command name, and to
 * check whether it is listening.
 */
using OceanSync.Core.Interfaces;

namespace OceanSync.DesktopApp.Models.Interfaces
{
    public interface IOceanNextConnectionClient
    {
        Task SendResponseItem(ICommandResponse commandResponse, string command);
        Task SendEventItem(ICommandEvent commandEvent, string command);
        bool IsOceanNextListening();
    }
}
