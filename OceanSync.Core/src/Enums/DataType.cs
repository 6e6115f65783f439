/*
 * Members take implicit values zero through four in declaration order, so reordering them changes
 * their numbers.
 */
namespace OceanSync.Core.Enums;

public enum DataType
{
  System_Boolean,
  System_Int,
  System_Double,
  System_DateTime,
  System_String
}
