/*
 * Stores the device fingerprint and the activation flag as the program's registry values and reads
 * them back.
 */
namespace OceanSync.DesktopApp.Helper;

public static class DeviceFingerprintHelper
{
    public static Guid GetDeviceFingerprint()
    {
        var deviceFingerprint = RegistryHelper.ReadGuidFromOceanSyncRegistry("DeviceFingerprint");
        return deviceFingerprint;
    }

    public static void SetDeviceFingerprint(Guid deviceFingerprint)
    {
        RegistryHelper.WriteGuidToOceanSyncRegistry("DeviceFingerprint", deviceFingerprint);
    }

    public static void SetDeviceActivation(bool activated)
    {
        // Stored as DWORD 1 for true and 0 for false.
        RegistryHelper.WriteIntToOceanSyncRegistry("DeviceActivated", Convert.ToInt32(activated));
    }

    public static bool DeviceIsActivated()
    {
        var deviceActivation = RegistryHelper.ReadIntFromOceanSyncRegistry("DeviceActivated");
        var deviceFingerprint = RegistryHelper.ReadGuidFromOceanSyncRegistry("DeviceFingerprint");

        // Activation needs both a positive flag and a fingerprint that parses to a non-empty Guid;
        // a missing or unreadable fingerprint reads as Guid.Empty and gives false.
        return deviceActivation > 0 && deviceFingerprint != Guid.Empty;
    }
}
