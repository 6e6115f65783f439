/*
 * One message id with a flag saying whether to mark it read.
 */
using System;

namespace OceanSync.Core.DTOs;

public class MessageToRead
{
    public Guid Id { get; set; }
    public bool MarkAsRead { get; set; }
}
