/// <summary>
/// Tags where a currency change came from. Every member has an explicit value from 1 to 16, so the
/// default value 0 matches no named source.
/// </summary>
public enum ActionSource
{
    Investment = 1,
    Tap = 2,
    OfflineClaim = 3,
    EventCard = 4,
    UFO = 5,
    Mail = 6,
    Spin = 7,
    PremiumSpin = 8,
    Task = 9,
    Achievement = 10,
    Purchase = 11,
    Exchange = 12,
    AutoTap = 13,
    FacebookReward = 14,
    Other = 15,
    Gift = 16
}
