/*
 * Holds one string constant, usable wherever a compile-time constant is required.
 */
namespace OceanSync.Core.Enums;
public static class ConflictType
{
  public const string ConflictingCopy = "CONFLICTING COPY";
}
