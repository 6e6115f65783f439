/*
 * Common reply fields for every command: the command id being answered, a return code and text,
 * and a timestamp.
 */
using OceanSync.Core.Interfaces;
using System;


namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class BaseCommandResponseDto : ICommandResponse
    {
        public Guid CommandId { get; set; }
        public string ReturnCode { get; set; }
        public string ReturnText { get; set; }
        public DateTime DateTime { get; set; }

    }
}
