/*
 * Response holding a success flag and a message string.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class TelemetricsDataResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
