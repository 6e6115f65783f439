/*
 * Subscription record from a provider, standalone rather than a sync command, so it carries no
 * command id or timestamp. Provider ids, status, event and subscription type are plain strings,
 * while provider and tenure use enums.
 */
using OceanSync.Core.Enums;

namespace OceanSync.Core.DTOs.OceanSync
{
    public class SubscriptionDetailsDto
    {
        public string ProviderUserId { get; set; } = null!;
        public string ProviderPlanId { get; set; } = null!;
        public string ProviderSubscriptionId { get; set; } = null!;
        public DateTime CreatedTime { get; set; }
        public DateTime UpdateTime { get; set; }
        public string EventType { get; set; } = null!;
        public SubscriptionProvider SubscriptionProvider { get; set; }
        public string Status { get; set; } = null!;
        public DateTime StartTime { get; set; }
        public string SubscriptionType { get; set; } = null!;
        public DateTime NextBillingTime { get; set; }
        public SubscriptionTenureType SubscriptionTenureType { get; set; }

        public SubscriptionDetailsDto()
        {
        }
    }
}
