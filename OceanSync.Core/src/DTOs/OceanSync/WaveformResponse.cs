/*
 * Waveform result with two flags defaulting to false; Message is settable only within this
 * assembly.
 */
namespace OceanSync.Core.DTOs.OceanSync
{
    public class WaveformResponse
    {
        public bool WaveformAlreadyExists { get; set; } = false;
        public bool Success { get; set; } = false;
        public string Message { get; internal set; } = null!;
    }
}
