/*
 * Turns purchases, taps, exchanges, remote credits and resets into calls on DataCenter and
 * GameSave, then announces the currency changes through static events. This object subscribes to
 * its own MainCurrencyChange event, so every change raised here also feeds the income and tap
 * counters behind the display properties. Timer callbacks are hooked in OnEnable and removed in
 * OnDisable. The regular tick rolls the counters and may collect remote credits, the
 * high-frequency tick adds investment income, and the low-frequency tick saves. Investment, miner
 * and offline-container purchases share one short cooldown flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalviNor;
using UnityEngine;
using DalriTra;

public class ActionController : MonoBehaviour {
    public delegate void EventBundlePurchased(string name);

    /// <summary>
    /// Seconds that CountForNextUpgradeAction keeps canUpgrade false after a purchase.
    /// </summary>
    private const float upgradePeriod = 0.2f;
    /// <summary>
    /// Factor applied to DataCenter's investment income on each high-frequency tick, so an income
    /// value of 50 adds 10 cash per tick.
    /// </summary>
    private const float rate = 0.2f;

    /// <summary>
    /// Set in Awake, and the most recent Awake overwrites it; CollectRemoteCredits also calls back
    /// through it.
    /// </summary>
    public static ActionController Instance;
    /// <summary>
    /// Every event starts with an empty delegate, so raising one with no subscribers does not throw
    /// a null reference.
    /// </summary>
    public static event MethodDoubleAndSource MainCurrencyChange = delegate {
    };

    public static event MethodIntAndSource PremiumCurrencyChange = delegate {
    };

    public static event MethodInt InvestmentBought = delegate {
    };

    public static event MethodInt MinerBought = delegate {
    };

    public static event MethodVoid GameResetEvent = delegate {
    };

    public static event MethodInt OfflineContainerBought = delegate {
    };

    public static event MethodInt PeopleIncreaseEvent = delegate {
    };

    public static event MethodVoid SuperchargePurchasedEvent = delegate {
    };

    public static event EventBundlePurchased EventBundlePurchasedEvent = delegate {
    };

    private SimplePopup loadingPopup;
    /// <summary>
    /// While false, the three upgrade purchases return false without asking DataCenter.
    /// </summary>
    private bool canUpgrade = true;

    // ValueDisplay
    private int lastTapCount;
    /// <summary>
    /// Counts taps since the last regular timer tick, while lastTapCount holds the previous full
    /// window.
    /// </summary>
    private int currentTapCount;

    /// <summary>
    /// The "current" values accumulate until OnTimerUpdate copies them into the "last" values and
    /// zeroes them.
    /// </summary>
    private double lastMainIncrease;
    private double currentMainIncrease;

    /// <summary>
    /// Lifetime tap count, loaded from GameSave in Awake and written back by SaveGameData.
    /// </summary>
    private int totalTapCount;

    private double tapIncreasePerSecond;
    private double lastTapIncreasePerSecond;

    /// <summary>
    /// Rolls each counter window: what was accumulated becomes the "last" value, and accumulation
    /// restarts at zero.
    /// </summary>
    public void OnTimerUpdate() {
        lastTapCount = currentTapCount;
        currentTapCount = 0;

        lastMainIncrease = currentMainIncrease;
        currentMainIncrease = 0;

        lastTapIncreasePerSecond = tapIncreasePerSecond;
        tapIncreasePerSecond = 0;

        // Remote credits are only collected while no popup is active
        if (!PopupManager.Instance.haveActivePopup() && PluginWrapper.Instance.cargoDidReceived) {
            // CollectRemoteCredits empties the cached list after processing, so later ticks do not
            // grant the same credits again.
            CollectRemoteCredits();
        }
    }

    /// <summary>
    /// Runs on the low-frequency timer tick, so cash and lifetime taps are saved periodically
    /// rather than on every change.
    /// </summary>
    public void LowFrequencyUpdate() {
        SaveGameData();
    }

    private void Awake() {
        Instance = this;
        // Restores the lifetime tap count before any tap can increment it.
        totalTapCount = GameSave.TotalTapCount;
    }

    private void SaveGameData() {
        // Cash is stored as the string of the value rounded to a whole number, so 1234.6 is saved
        // as "1235".
        GameSave.Cash = Math.Round(DataCenter.Instance.RealTimeCash).ToString();
        GameSave.TotalTapCount = totalTapCount;
    }

    private void OnApplicationQuit() {
        // When a cloud save has been restored, the quit-time save is skipped, so this object's
        // in-memory cash and taps do not overwrite the restored values.
        if (!PGCloudSavedGameManager.IsGameSaveRestored) {
            SaveGameData();
        }
    }

    // interface for ValueDisplay
    public int TapCount {
        // Shows the larger of the finished window and the running one, so the display does not dip
        // right after a roll; a last count of 12 and a current count of 3 gives 12.
        get { return Mathf.Max(lastTapCount, currentTapCount); }
    }

    /// <summary>
    /// Only positive changes count as income, so purchases, which arrive as negative values, never
    /// lower it. Tap-sourced changes are added to the tap total whatever their sign.
    /// </summary>
    public void OnMainCurrencyChange(double change, ActionSource source) {
        if (change > 0) {
            currentMainIncrease += change;
        }

        if (source == ActionSource.Tap) {
            tapIncreasePerSecond += change;
        }
    }

    public double MainCurrencyIncreasePerSec {
        // Applies the same larger-of-two-windows rule as TapCount, here to all positive income.
        get { return Math.Max(lastMainIncrease, currentMainIncrease); }
    }

    public double MainCurrencyIncreaseByTapPerSecond {
        get { return Math.Max(lastTapIncreasePerSecond, tapIncreasePerSecond); }
    }

    // end interface for ValueDisplay

    /// <summary>
    /// Update the currency increase by investment in real time
    /// </summary>
    private void UpdateCurrencyIncreaseByInvestment() {
        // One tick's share of investment income; it is added to cash and broadcast with Investment
        // as its source.
        double mainCurrencyChange = DataCenter.Instance.GetIncreaseByInvestment() * rate;
        DataCenter.Instance.RealTimeCash += mainCurrencyChange;
        MainCurrencyChange(mainCurrencyChange, ActionSource.Investment);
    }

    private void OnEnable() {
        // Each subscription here has a matching removal in OnDisable. Leaving one out would keep
        // calling into a disabled or destroyed object.
        Timer.UpdateFunction += OnTimerUpdate;
        Timer.HighFrequencyUpdateFunction += UpdateCurrencyIncreaseByInvestment;
        Timer.LowFrequencyUpdateFunction += LowFrequencyUpdate;

        // This self-subscription is what passes every main-currency change raised in this class to
        // OnMainCurrencyChange.
        MainCurrencyChange += OnMainCurrencyChange;

        PlayFabManager.OnFriendListUpdated += OnFriendListUpdated;
    }

    private void OnDisable() {
        Timer.UpdateFunction -= OnTimerUpdate;
        Timer.HighFrequencyUpdateFunction -= UpdateCurrencyIncreaseByInvestment;
        Timer.LowFrequencyUpdateFunction -= LowFrequencyUpdate;

        MainCurrencyChange -= OnMainCurrencyChange;

        PlayFabManager.OnFriendListUpdated -= OnFriendListUpdated;
    }

    /// <summary>
    /// Update Friend Bonus, when the friend list is updated.
    /// </summary>
    private void OnFriendListUpdated(object result) {
        // The friend-list payload is ignored, and the bonus is recomputed from DataCenter's own
        // data.
        UpdateFriendBonus();
    }

    /// <summary>
    /// Update Friend Bonus.
    /// </summary>
    public void UpdateFriendBonus() {
        DataCenter.Instance.UpdateFriendBonusData();
    }

    /// <summary>
    /// To make the investment purchase
    /// </summary>
    /// <param name="id">The ID counts from 1, the same as key +1</param>
    public bool InvestmentPurchase(int id) {
        // A purchase within upgradePeriod of the previous one is rejected before any price is
        // checked.
        if (!canUpgrade) {
            return false;
        }

        // Buying investment 7 schedules the rating popup once, three seconds later. The flag is
        // set now, so later purchases never schedule it again.
        if (id == 7 && !GameSave.HaveShownRatingPopup && PluginWrapper.Instance.IsCOPPAPass) {
            // Invoke finds the method by its name string, so renaming ShowRatingPopup would
            // silently stop the popup.
            Invoke("ShowRatingPopup", 3f);
            GameSave.HaveShownRatingPopup = true;
        }

        double price;
        if (DataCenter.Instance.InvestmentPurchase(id, out price)) {
            // The cooldown starts only after DataCenter accepts the purchase.
            StartCoroutine(CountForNextUpgradeAction());
            // The negative price is broadcast, and OnMainCurrencyChange leaves it out of the
            // income figures.
            MainCurrencyChange(-price, ActionSource.Purchase);

            InvestmentBought(id);
            // Update Building map in PlanetController.
            PlanetController.Instance.UpdateBuildingMap(id, true);
            // The logged level is read from GameSave after the purchase, so it is the new level.
            var data = new Dictionary<string, string> {
                {"level", GameSave.GetInvestmentAmountByKey(id).ToString()}
            };
            // The event name carries the id, for example "invest_building_3".
            PluginWrapper.Instance.LogFlurryEvent("invest_building_" + id, data);

            return true;
        }

        return false;
    }

    private void ShowRatingPopup() {
        // The COPPA check is repeated at show time, after the three-second delay.
        if (PluginWrapper.Instance.IsCOPPAPass) {
            PopupManager.Instance.showHelloPopup();
        }
    }

    /// <summary>
    /// To make the miner purchase
    /// </summary>
    public bool MinerPurchase() {
        // Only exact equality with the maximum blocks the purchase, and this check runs before the
        // cooldown check.
        if (DataCenter.Instance.MaxMinerLevel == GameSave.MinerLevel) {
            Debug.Log("ActionController: Miner level reached max level, should not purchase any more.");
            return false;
        }

        if (!canUpgrade) {
            return false;
        }

        double price;
        if (DataCenter.Instance.MinerPurchase(out price)) {
            StartCoroutine(CountForNextUpgradeAction());
            MainCurrencyChange(-price, ActionSource.Purchase);

            // Listeners receive the miner level as saved after the purchase.
            MinerBought(GameSave.MinerLevel);
            // Update Building map in PlanetController.
            PlanetController.Instance.UpdateBuildingMap(0, true);

            var data = new Dictionary<string, string> {
                {"level", GameSave.MinerLevel.ToString()},
            };
            PluginWrapper.Instance.LogFlurryEvent("upgrade_miner", data);

            return true;
        }

        return false;
    }

    private void UpdateBaseBuilding(int Level) {
        // Level counts from 1 and maps to MinerList index Level - 1, so Level 2 reads
        // MinerList[1]. The base building is upgraded only when that miner's building level is
        // above the saved one.
        Miner m = DataCenter.Instance.MinerList[Level - 1];
        if (m.BuildingLevel > GameSave.BaseBuildingLevel) {
            PlanetController.Instance.UpgradeBaseBuilding(m.BuildingLevel);
        }
    }

    public bool OfflineContainerPurchase() {
        if (DataCenter.Instance.MaxOfflineContainerLevel == GameSave.OfflineContainerLevel) {
            Debug.Log("ActionController: OfflineContainer level reached max level, should not purchase any more.");
            return false;
        }

        if (!canUpgrade) {
            return false;
        }

        // Unlike the investment and miner paths, the cooldown starts before DataCenter is asked,
        // so a rejected attempt also blocks upgrades for upgradePeriod.
        StartCoroutine(CountForNextUpgradeAction());

        double price;
        if (DataCenter.Instance.OfflineContainerPurchase(out price)) {
            MainCurrencyChange(-price, ActionSource.Purchase);
            OfflineContainerBought(GameSave.OfflineContainerLevel);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shared by all three upgrade purchases. When calls overlap, each one sets the flag back to
    /// true when its own wait ends.
    /// </summary>
    private IEnumerator CountForNextUpgradeAction() {
        canUpgrade = false;
        yield return new WaitForSeconds(upgradePeriod);
        canUpgrade = true;
    }

    public bool Exchange(int id) {
        double income;
        int premiumCost;

        // DataCenter fills income and premiumCost, and both are broadcast with Exchange as their
        // source. Any false result is treated as a lack of gems.
        if (DataCenter.Instance.Exchange(id, out income, out premiumCost)) {
            MainCurrencyChange(income, ActionSource.Exchange);
            PremiumCurrencyChange(premiumCost, ActionSource.Exchange);
            // The cash digit is the rounded base-10 logarithm of cash, so 12,345 is logged as 4.
            var data = new Dictionary<string, string> {
                {"Current cash digit", Mathf.RoundToInt((float)Math.Log10(DataCenter.Instance.RealTimeCash)).ToString()},
                {"Current gem", GameSave.Gem.ToString()}
            };
            PluginWrapper.Instance.LogFlurryEvent("exchange_" + id, data);
            return true;
        }

        PopupManager.Instance.ShowNotEnoughGemsPopup(RedirectToStore);
        return false;
    }

    public void InAppPurchase(int id, string bundleId) {
        Debug.Log("InAppPurchase");
        // Without network access no store request is made. Otherwise a loading popup is kept in
        // loadingPopup while the plugin handles the purchase.
        if (!AppDataManager.IsNetworkReachable) {
            PopupManager.Instance.showNoInternetWarning();
            return;
        }

        loadingPopup = PopupManager.Instance.ShowLoadingPopup(false, null, true);
        PluginWrapper.Instance.PurchaseProduct(bundleId);
    }

    public void OnIAPSuccess(int quantity, float delay, string msg = null, MethodVoid callback = null) {
        Debug.Log("iap success");
        // Gems are granted before any popup is shown.
        GainPremiumCurrency(quantity, ActionSource.Purchase);
        // With no message, a small confirmation popup is shown directly after the delay. With a
        // message, the localized remote-credit text is filled with the quantity and message, and
        // that popup is queued instead.
        if (string.IsNullOrEmpty(msg)) {
            var simplePopupParams = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.MiniSimplePopup));
            simplePopupParams.title = "txt_IAP_title";
            simplePopupParams.description = "txt_IAP_success";
            if (callback != null) {
                simplePopupParams.simpleDismissAction = callback;
            }

            StartCoroutine(DelayShowPopup(simplePopupParams, delay, false));
        } else {
            var creditMessage = string.Format(Localization.Get("txt_remote_credit_gem"), quantity, msg);

            var simplePopupParams = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.SimplePopup));
            simplePopupParams.title = "txt_notice";
            simplePopupParams.description = "txt_IAP_success";
            simplePopupParams.description = creditMessage;

            StartCoroutine(DelayShowPopup(simplePopupParams, delay, true));
        }

        var data = new Dictionary<string, string> {
            {"Current cash digit", Mathf.RoundToInt((float)Math.Log10(DataCenter.Instance.RealTimeCash)).ToString()},
            {"Current gem", GameSave.Gem.ToString()}
        };
        // The event name carries the gem count, for example "purchase_gem_100".
        PluginWrapper.Instance.LogFlurryEvent("purchase_gem_" + quantity, data);
    }

    /// <summary>
    /// Waits delay seconds, then either queues the popup behind others or shows it at once.
    /// </summary>
    private IEnumerator DelayShowPopup(PopupParams popup, float delay, bool isQueue) {
        yield return new WaitForSeconds(delay);

        if (isQueue) {
            PopupManager.Instance.AddPopupToQueueAndShow(popup);
        } else {
            PopupManager.Instance.showPopup(popup);
        }
    }

    public void OnIAPFail() {
        Debug.Log("IAP fail!");
        var miniSimpleWarning = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.MiniSimplePopup));
        miniSimpleWarning.title = "txt_IAP_title";
        miniSimpleWarning.description = "txt_IAP_fail";
        PopupManager.Instance.showPopup(miniSimpleWarning);
    }

    public void OnIAPCancelled() {
        Debug.Log("IAP cancelled!");
        // Only this cancel path closes the loading popup here.
        PopupManager.CloseLoadingPopup();
    }

    private void RedirectToStore() {
        MenuController.Instance.RedirectToStore();
    }

    public void SuperchargePurchase(int id) {
        Debug.Log("SuperchargePurchase");
        // The list is indexed by id. A mismatch with the entry's own Id only logs a warning, and
        // the entry is still used.
        SuperCharge superCharge = DataCenter.Instance.SuperChargeList[id];
        if (superCharge.Id != id) {
            Debug.LogWarning("Problem of supercharge setting");
        }

        // There are three outcomes. Real-money items go to the store, gem items priced above the
        // held gems show the not-enough-gems popup, and the rest are paid for at once; a price of
        // 50 with exactly 50 gems goes through.
        if (superCharge.CurrencyType == StoreCurrency.RealCurrency) {
            if (!AppDataManager.IsNetworkReachable) {
                PopupManager.Instance.showNoInternetWarning();
                return;
            }

            loadingPopup = PopupManager.Instance.ShowLoadingPopup();
            PluginWrapper.Instance.PurchaseProduct(superCharge.BundleID);
        } else if (superCharge.PremiumPrice > GameSave.Gem) {
            PopupManager.Instance.ShowNotEnoughGemsPopup(RedirectToStore);
        } else {
            GainPremiumCurrency(-superCharge.PremiumPrice, ActionSource.Purchase);
            OnSuperchargePurchaseSuccess(superCharge.Quantity);
        }
    }

    public void OnSuperchargePurchaseSuccess(int id) {
        // Applies the effect and notifies listeners, then logs an analytics event only for two of
        // the ids.
        BonusEffectController.ExecuteBonusEffect(id);
        SuperchargePurchasedEvent();

        switch (id) {
            case 35:
                PluginWrapper.Instance.LogFlurryEvent("supercharge_tap");
                break;
            case 36:
                PluginWrapper.Instance.LogFlurryEvent("supercharge_investment");
                break;
        }

        Debug.Log("supercharge purchase success");
    }

    public bool TryPurchareCharacter(CharacterItemData data, out int reminder) {
        // On failure, reminder holds the shortfall: a price of 30 with 20 gems returns false and
        // 10.
        if (GameSave.Gem >= data.Price) {
            reminder = 0;
            GainPremiumCurrency(-data.Price, ActionSource.Purchase);
            return true;
        }

        reminder = data.Price - GameSave.Gem;
        return false;
    }

    public void CollectRemoteCredits() {
        // Nothing happens when the cache is null or empty.
        if (PluginWrapper.Instance.CachedRemoteCredits != null && PluginWrapper.Instance.CachedRemoteCredits.RemoteCreditList.Count > 0) {
            foreach (var credit in PluginWrapper.Instance.CachedRemoteCredits.RemoteCreditList) {
                switch (credit.ProductType) {
                    case "Gems":
                        // Gems with source "iap" are granted without a duplicate check. Other gem
                        // credits need a non-empty Id; they are checked against the stored record,
                        // recorded, then granted with their message. Gem credits with neither are
                        // dropped.
                        if (credit.Source == "iap") {
                            OnIAPSuccess(credit.Quantity, 0);
                        } else if (!string.IsNullOrEmpty(credit.Id)) {
                            //If this remote credit is a duplicated one. Log and return.
                            if (PluginWrapper.Instance.CheckRemoteCridetRecord(credit.Id)) {
                                Debug.Log("Remote credit duplicated, id: " + credit.Id);
                                // Skips only this credit, and the rest of the list is still
                                // processed.
                                continue;
                            }

                            Debug.Log("Received remote credit, id: " + credit.Id);
                            PluginWrapper.Instance.SetRemoteCridetRecord(credit.Id);
                            OnIAPSuccess(credit.Quantity, 0, credit.Message);
                        }
                        break;
                    case "DoubleGemsForever":
                        // These two product types apply a fixed bonus id directly, with no
                        // duplicate check.
                        Instance.OnSuperchargePurchaseSuccess(37);
                        break;
                    case "DoubleNotesForever":
                        Instance.OnSuperchargePurchaseSuccess(38);
                        break;
                    // The bundle unlocks two characters and raises the special count by two. Its
                    // gem popup appears one second later, with a callback that places both
                    // characters.
                    case "package_201705":
                        SpecialEventBundleItem eventBundleItem;
                        PluginWrapper.Instance.specialEventBundleDict.TryGetValue(credit.ProductType, out eventBundleItem);

                        CustomizationController.SetAvaliabilityOfCharacter(12, true);
                        CustomizationController.SetAvaliabilityOfCharacter(15, true);
                        GameSave.SpecialPeopleCount += 2;

                        MethodVoid callback = (() => {
                            SpineAnimationController.Instance.PurchaseNPCDirectly(CustomizationController.Instance.CharacterShopDataDic[12], 4);
                            SpineAnimationController.Instance.PurchaseNPCDirectly(CustomizationController.Instance.CharacterShopDataDic[15], -4);
                        });
                        OnIAPSuccess(eventBundleItem.quantity, 1, null, callback);

                        // Increments the bundle's stored purchase count, so 2 becomes 3.
                        GameSave.SetEventBundlePurchasedCount(credit.ProductType, GameSave.GetEventBundlePurchasedCount(credit.ProductType) + 1);

                        if (EventBundlePurchasedEvent != null) {
                            EventBundlePurchasedEvent(credit.ProductType);
                        }
                        break;
                    default:
                        Debug.LogWarning("productType '" + credit.ProductType + "' is not found in game.");
                        break;
                }
            }

            // Both the in-memory list and the saved cache are emptied after every credit is
            // handled.
            PluginWrapper.Instance.CachedRemoteCredits.RemoteCreditList.Clear();
            GameSave.CachedRemoteCredits = String.Empty;
        }
    }

    public void AddPeople(int n, bool isSpecial) {
        Debug.Log((isSpecial ? "Special Character" : "Building Character") + "Added: " + n);
        // Special characters are counted once: an n that is already available changes nothing in
        // the save. The server update, friend bonus and PeopleIncreaseEvent below still run.
        if (isSpecial) {
            if (!CustomizationController.GetAvaliabilityOfCharacter(n)) {
                // cannot collect duplicated character
                CustomizationController.SetAvaliabilityOfCharacter(n, true);
                GameSave.SpecialPeopleCount++;
            }
        } else {
            GameSave.AddPeopleByKey(n);
        }

        // Runs for both kinds of character.
        PlayFabHelper.Instance.UpdateUserData();
        UpdateFriendBonus();
        PeopleIncreaseEvent(n);
        PlayFabHelper.SetDataTimeout(true);
    }

    public void OfflineClaimCalculation(int duration) {
        DataCenter.Instance.OfflineClaimCalculation(duration);
    }

    public void CollectOfflineClaim() {
        // The amount returned by OfflineClaimCollect is broadcast with OfflineClaim as its source.
        MainCurrencyChange(DataCenter.Instance.OfflineClaimCollect(), ActionSource.OfflineClaim);
    }

    public void CollectAchievementReward() {
        // Each call grants exactly one gem.
        GainPremiumCurrency(1, ActionSource.Achievement);
    }

    public void TapIncreasePerTap(ActionSource source = ActionSource.Tap, int tapPosition = 0) {
        // The currency gain runs inside the effect's callback, so the amount is read from
        // DataCenter when the effect calls it, not when the tap happens.
        TapEffectController.Instance.PlayEffect(() => {
            double mainCurrencyChange = DataCenter.Instance.TapIncreasePerTap();

            // Taps add to the bonus total only while the bonus texts are shown and the tap bonus
            // is counting.
            if (BonusStatTextsController.Instance.isShowing && BonusEffectController.IsTapEffectCounting) {
                BonusStatTextsController.Instance.taps += mainCurrencyChange;
            }

            if (mainCurrencyChange > 0) {
                MainCurrencyChange(mainCurrencyChange, source);
            }
        }, tapPosition);

        PlanetController.Instance.ShakePlanet();

        // Only real taps are counted. Calls with another source still shake the planet and pay
        // out, but leave the counters alone.
        if (source == ActionSource.Tap) {
            currentTapCount += 1;
            totalTapCount += 1;
        }
    }

    public void GainMainCurrencyWithModifier(float modifier, ActionSource source) {
        MainCurrencyChange(DataCenter.Instance.GainMainCurrencyWithModifier(modifier), source);
    }

    public void GainPremiumCurrency(int amount, ActionSource source) {
        // The sound also plays for negative amounts, which the gem purchases in this class pass in
        // order to spend gems.
        SoundManager.Instance.Play("gainGem", false);
        // Listeners receive the value DataCenter returns, not the requested amount.
        PremiumCurrencyChange(DataCenter.Instance.GainPremiumCurrency(amount), source);
    }

    public void LoseMainCurrencyWithModifier(double modifier, ActionSource source) {
        MainCurrencyChange(DataCenter.Instance.LoseMainCurrencyWithModifier(modifier), source);
    }

    public void LoseInvestment() {
        DataCenter.Instance.LoseInvestment();
    }

    // Reset Game after offline container is claimed.
    public void ResetGame() {
        // do the effect stuff in Timer.Instance.ResetGame(), or in running scenes
        Timer.Instance.ResetGame();

        // GameResetEvent fires, and the flag passed on is true, only when the highest investment
        // level has reached the configured threshold.
        var isGameReset = false;
        if (GameSave.HighestInvestmentLevel >= GameSetting.EffectiveResetGameLevel) {
            GameResetEvent();
            isGameReset = true;
        }

        // flurry event
        var data = new Dictionary<string, string> {
            {"Current cash digit", Mathf.RoundToInt((float)Math.Log10(DataCenter.Instance.RealTimeCash)).ToString()}
        };
        // Logged before cash is zeroed, so the digit reflects the cash at reset time.
        PluginWrapper.Instance.LogFlurryEvent("game_reset", data);

        // do the data stuff
        DataCenter.Instance.RealTimeCash = 0;
        // The four keys set after ResetSave end with these values, and PlayerPrefs.Save writes
        // them out before the structural reset runs.
        GameSave.ResetSave();
        GameSave.CurrentTask = -1;
        GameSave.UISound = -1;
        GameSave.UIBg = 4;
        GameSave.UIDisk = 3;
        PlayerPrefs.Save();

        // do the structural process
        ResetGameController.ResetGame(isGameReset);
    }
}
