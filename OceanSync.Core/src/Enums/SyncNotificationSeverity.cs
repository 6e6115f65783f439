/*
 * Values rise in declaration order from Information at zero to Critical at three, so numeric
 * comparisons follow that order.
 */
namespace OceanSync.Core.Enums;

public enum SyncNotificationSeverity
{
  Information,
  Warning,
  Error,
  Critical,
}
