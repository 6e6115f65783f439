/*
 * Beam quality code with its calibration date and calibrating lab.
 */
using System;

namespace OceanSync.Core.DTOs.Cloud;

public class BeamQuality
{
    public string BQCode { get; set; }
    public DateTime CalibrationDate { get; set; }
    public string CalibrationLab { get; set; }
}
