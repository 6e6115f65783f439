/*
 * None is zero, so an uninitialised tenure reads as None, not Trial.
 */
namespace OceanSync.Core.Enums;

public enum SubscriptionTenureType
{
  None,
  Trial,
  Regular,
}
