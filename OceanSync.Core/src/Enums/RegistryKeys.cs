/*
 * Gathers sixteen setting names as string constants, so every caller uses one spelling. Each value
 * is text identical to its constant's name, so nameof on a constant would give the same string.
 * Changing a constant's name and changing its literal are separate edits.
 */
namespace OceanSync.Core.Enums;
public static class RegistryKeys
{
  public const string ExePath = "ExePath";
  public const string ExeVersion = "ExeVersion";
  public const string DeviceActivated = "DeviceActivated";
  public const string DeviceFingerprint = "DeviceFingerprint";
  public const string Debug = "Debug";
  public const string PauseForBatterySaverMode = "PauseForBatterySaverMode";
  public const string PauseForMeteredNetwork = "PauseForMeteredNetwork";
  public const string StartSyncAfterSignInToWindows = "StartSyncAfterSignInToWindows";
  public const string NotifyIfNotLoggedInToPrime = "NotifyIfNotLoggedInToPrime";
  public const string OceanDatabase = "OceanDatabase";
  public const string AutoPullAllPushAll = "AutoPullAllPushAll";
  /// <summary>
  /// The underscores and uppercase suffix are part of the literal value itself, not a form derived
  /// from another name.
  /// </summary>
  public const string DatabaseAvailable_FROM_OCEAN = "DatabaseAvailable_FROM_OCEAN";
  public const string ReSyncFirstStartup = "ReSyncFirstStartup";
  public const string ConnectedToNext = "ConnectedToNext";
  public const string LastCloudConnection = "LastCloudConnection";
  public const string LastAuthCloudConnection = "LastAuthCloudConnection";
}
