/*
 * Subscription state read from /api/subscription. At startup, App shows the subscription window
 * when IsUsable is false.
 */
namespace ControlCenter.App;

public record SubscriptionStatusResponse(
    string SubscriptionStatus,
    bool IsUsable,
    DateTime? TrialEndsAt,
    DateTime? SubscriptionRenewsAt,
    int PricePerSeatKrw,
    int SeatCount,
    int TotalMonthlyPriceKrw,
    string? BusinessRegistrationNumber,
    string? BillingEmail
);
