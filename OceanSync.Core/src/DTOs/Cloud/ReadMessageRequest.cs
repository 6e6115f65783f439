/*
 * Asks to mark a user's messages read or unread, scoped to one message platform.
 */
using System;
using System.Collections.Generic;
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs.Cloud;

public class ReadMessageRequest
{
    public Guid UserId { get; set; }
    public MessagePlatform MessagePlatform { get; set; }
    public List<MessageToRead> MessagesToRead { get; set; }
}
