/*
 * Per-message delete result: id, whether it was deleted, and an error status.
 */
using System;
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs;

public class MessageDeleted
{
    public Guid Id { get; set; }
    public bool IsDeleted { get; set; }
    public DeleteMessageErrorStatus ErrorStatus { get; set; }
}
