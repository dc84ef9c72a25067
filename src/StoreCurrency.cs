/// <summary>
/// The two currencies a store item can be priced in. RealCurrency is 0.
/// </summary>
public enum StoreCurrency{RealCurrency,PremiumCurrency}
