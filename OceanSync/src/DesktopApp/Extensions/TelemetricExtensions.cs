using System.Security.Cryptography;
using System.Text;
using OceanSync.Core.Data.Entities;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.DTOs.OceanSync;
using OceanSync.Core.Enums;
using OceanSync.Core.Helper;
using OceanSync.DesktopApp.Helper;

namespace OceanSync.DesktopApp.Extensions;

/// <summary>
/// Maps telemetry between the companion's command, the stored rows and the cloud request.
/// </summary>
public static class TelemetricExtensions
{
    /// <summary>
    /// One row per entry, each carrying the command's category, user and creation time.
    /// </summary>
    public static IEnumerable<TelemetricData> ToEntities(this TelemetricsCommandDto dto)
    {
        return dto.Entries.Select(entry => new TelemetricData
        {
            Category = dto.Category,
            SubCategory = dto.SubCategory,
            UserId = dto.UserId,
            CreatedAt = dto.CreatedAt,
            Key = entry.Key,
            Value = entry.Value,
            ValueDataType = entry.ValueDataType
        });
    }

    /// <summary>
    /// Device fingerprint and user id are sent salted and hashed. Rows stored from one command
    /// share user, time and categories, so BatchId is derived from those and groups them.
    /// </summary>
    public static TelemetricDataRequest ToRequest(this TelemetricData data)
    {
        var batchKey = $"{data.UserId}|{data.CreatedAt:O}|{data.Category}|{data.SubCategory}";
        return new TelemetricDataRequest
        {
            CreatedAt = data.CreatedAt,
            HashedDeviceFingerprint = SimpleHashHelper.GetStringSha256Hash(DeviceFingerprintHelper.GetDeviceFingerprint() + HashSalt.HashSaltString),
            HashedUserId = SimpleHashHelper.GetStringSha256Hash(data.UserId + HashSalt.HashSaltString),
            BatchId = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(batchKey))),
            Category = data.Category,
            SubCategory = data.SubCategory,
            Key = data.Key,
            Value = data.Value,
            ValueDataType = data.ValueDataType
        };
    }
}
