/*
 * Subscription details from the provider: local id; the provider's user, plan and subscription
 * ids; creation, update and start times; event type, status, subscription type, next billing time,
 * length in months, tenure type and provider name; and an error code and message. Tenure and
 * status are plain strings here, not enums.
 */
using OceanSync.Core.Data.Entities;
using OceanSync.Core.Enums;
using OceanSync.Core.Interfaces;
using System;


namespace OceanSync.Core.DTOs.OceanNext.Responses
{
    public class SubscriptionDetailsResponseDto : BaseCommandResponseDto
    {
        public int SubscriptionId { get; set; }
        public string ProviderUserId { get; set; }
        public string ProviderPlanId { get; set; }
        public string ProviderSubscriptionId { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime UpdateTime { get; set; }
        public string EventType { get; set; }
        public string Status { get; set; }
        public DateTime StartTime { get; set; }
        public string SubscriptionType { get; set; }
        public DateTime NextBillingTime { get; set; }
        public int NumberOfMonths { get; set; }
        public string SubscriptionTenureType { get; set; }
        public string SubscriptionProvider { get; set; }
        public string SubscriptionErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
