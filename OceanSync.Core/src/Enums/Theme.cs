/*
 * Light is zero and Dark is one, so Light is the default.
 */
namespace OceanSync.Core.Enums;

public enum Theme
{
  Light, Dark
}
