/*
 * Lists messages for one user, each flagged whether to mark it deleted.
 */
using System;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.Cloud;

public class DeleteMessageRequest
{
    public Guid UserId { get; set; }
    public List<MessageToDelete> MessagesToDelete { get; set; }
}
