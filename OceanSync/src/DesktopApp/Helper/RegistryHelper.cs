/*
 * Wraps typed reads and writes of named values under one current-user key; each call opens the
 * key, reads or writes one value, and closes the key again.
 */
using Microsoft.Win32;

namespace OceanSync.DesktopApp.Helper;

/// <summary>
/// Reads and writes the program's values under HKCU\Software\RTI Group\Ocean Sync. A missing
/// value reads as 0, "" or Guid.Empty.
/// </summary>
public static class RegistryHelper
{
    private const string OceanSyncRegistryKey = @"Software\RTI Group\Ocean Sync";

    public static int ReadIntFromOceanSyncRegistry(string name)
    {
        // A missing key or value gives null, which becomes 0 here; a stored string is parsed as a
        // number and throws if it is not one.
        return Convert.ToInt32(ReadValue(name) ?? 0);
    }

    public static string ReadStringFromOceanSyncRegistry(string name)
    {
        return ReadValue(name)?.ToString() ?? "";
    }

    public static Guid ReadGuidFromOceanSyncRegistry(string name)
    {
        // Guids are kept as strings, so text that does not parse also reads as Guid.Empty.
        return Guid.TryParse(ReadStringFromOceanSyncRegistry(name), out var value) ? value : Guid.Empty;
    }

    public static void WriteIntToOceanSyncRegistry(string name, int value)
    {
        WriteValue(name, value, RegistryValueKind.DWord);
    }

    public static void WriteStringToOceanSyncRegistry(string name, string value)
    {
        WriteValue(name, value, RegistryValueKind.String);
    }

    public static void WriteGuidToOceanSyncRegistry(string name, Guid value)
    {
        WriteValue(name, value.ToString(), RegistryValueKind.String);
    }

    private static object ReadValue(string name)
    {
        // Opened read-only, and null when the key does not exist yet; the read methods turn that
        // into their defaults.
        using var key = Registry.CurrentUser.OpenSubKey(OceanSyncRegistryKey);
        return key?.GetValue(name);
    }

    private static void WriteValue(string name, object value, RegistryValueKind kind)
    {
        // CreateSubKey opens the key writable and creates it first when it does not exist yet, so
        // writing works before any value has been stored.
        using var key = Registry.CurrentUser.CreateSubKey(OceanSyncRegistryKey);
        key.SetValue(name, value, kind);
    }
}
