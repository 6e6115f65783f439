/*
 * Two members with implicit values; Cloud is zero and therefore the default.
 */
namespace OceanSync.Core.Enums;

public enum MessagePlatform
{
  Cloud,
  Next,
}
