/// <summary>
/// Kinds of effect with explicit values from 1 to 9. The default 0 matches no member, so an unset
/// field reads as no known effect.
/// </summary>
public enum EffectType
{
    GainMainCurrency = 1,
    GainPremiumCurrency = 2,
    TapEffectPeriod = 3,
    InvestmentEffectPeroid = 4,
    LoseMainCurrency = 5,
    LoseInvestment = 6,
    AutoTap = 7,
    DoubleWeight = 8,
    DoubleDailyPremium = 9
}
