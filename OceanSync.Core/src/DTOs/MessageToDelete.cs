/*
 * One message id with a flag saying whether to mark it deleted.
 */
using System;

namespace OceanSync.Core.DTOs;

public class MessageToDelete
{
    public Guid Id { get; set; }
    public bool MarkAsDelete { get; set; }
}
