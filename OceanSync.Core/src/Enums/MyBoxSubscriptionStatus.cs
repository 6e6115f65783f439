/*
 * Unknown is zero, so an unset status defaults to it rather than to either named state.
 */
namespace OceanSync.Core.Enums;

public enum MyBoxSubscriptionStatus
{
  Unknown,
  SubscriptionActive,
  SubscriptionNotActive,
}
