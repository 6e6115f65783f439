/*
 * Exposes one string constant; because it is const, its value is compiled into every assembly that
 * references it.
 */
namespace OceanSync.Core.Enums;

public static class HashSalt
{
  public const string HashSaltString = "HASH_SALT_PLACEHOLDER";
}
