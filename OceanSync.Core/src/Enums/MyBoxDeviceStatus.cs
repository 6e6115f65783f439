/*
 * Unknown comes first, so it is the zero value and the default.
 */
namespace OceanSync.Core.Enums;

public enum MyBoxDeviceStatus
{
  Unknown, Activated, NotActivated,
}
