/// <summary>
/// Receives callbacks for currency changes tagged with their source, purchases of investments or
/// miners, and a game reset.
/// </summary>
public interface ActionCallback
{
    void OnMainCurrencyChange(double amount, ActionSource source);
    void OnPremiumCurrencyChange(int amount, ActionSource source);
    void OnInvestmentBought(int id);
    void OnMinerBought(int level);
    void OnGameReset();
}
