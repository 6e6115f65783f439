/*
 * MyBoxReset is declared first, so it is zero and the default value.
 */
namespace OceanSync.Core.Enums;

public enum SyncNotificationCode
{
  MyBoxReset,
  MyBoxActivated,
}
