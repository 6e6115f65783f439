/*
 * Implicit values run from zero to two; Paypal, as zero, is the default.
 */
namespace OceanSync.Core.Enums;

public enum SubscriptionProvider
{
  Paypal,
  Promocode,
  Rti,
}
