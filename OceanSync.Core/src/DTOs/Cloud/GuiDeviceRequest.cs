/*
 * Describes a GUI client device to the cloud: fingerprint, user, name, timestamp, location, type,
 * system and OS versions, and display data as one system DPI plus per-monitor DPI and
 * effective-resolution lists.
 */
using System;
using System.Collections.Generic;

namespace OceanSync.Core.DTOs.Cloud
{
    public class GuiDeviceRequest
    {
        public string FingerPrint { get; set; }
        public string UserId { get; set; }
        public string Name { get; set; }
        public DateTime DateTime { get; set; }
        public string Location { get; set; }
        public string DeviceType { get; set; }
        public string SystemVersion { get; set; }
        public string OSVersion { get; set; }
        public int SystemDPI { get; set; }
        public List<int> MonitorDPIs { get; set; }
        public List<string> MonitorEffectiveRes { get; set; }
    }
}
