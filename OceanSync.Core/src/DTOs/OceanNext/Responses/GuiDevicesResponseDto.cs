/*
 * Command reply returning the integer id of a GUI device.
 */
namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class GuiDevicesResponseDto : BaseCommandResponseDto
    {
        public int GuiDeviceId { get; set; }
    }
}
