/*
 * One telemetry key/value entry, grouped by batch, category and subcategory and identified by
 * hashed device and user ids. Value is a string whose real type is given by ValueDataType.
 */
using OceanSync.Core.Enums;
using System;

namespace OceanSync.Core.DTOs.Cloud
{
    public class TelemetricDataRequest
    {
        public DateTime? CreatedAt { get; set; }
        public string HashedDeviceFingerprint { get; set; }
        public string HashedUserId { get; set; }
        public Guid BatchId { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public DataType ValueDataType { get; set; }        
    }
}
