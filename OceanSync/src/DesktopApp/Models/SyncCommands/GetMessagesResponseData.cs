/*
 * Cached cloud messages, serialized as the get-messages command's reply.
 */
using OceanSync.Core.Data.Entities;

namespace OceanSync.DesktopApp.Models.SyncCommands;

public class GetMessagesResponseData
{
    public List<CloudMessage> CloudMessages { get; set; }
}
