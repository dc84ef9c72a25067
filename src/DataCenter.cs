/*
 * Loads the game's JSON configuration (investments, miners, offline containers, quests, effects,
 * store, styles, tutorial tasks, key messages) into lists and dictionaries. It then derives the
 * live economy from the save: bonus multipliers, investment income, per-tap income, offline
 * container volume and the next prices. QueueStart runs all of this in one pass and reads saved
 * cash last; Awake publishes the component through the static Instance. Purchases, rewards and
 * losses then change RealTimeCash and the cached increase, price and volume fields together with
 * GameSave, so that these caches keep matching the saved levels. It also rolls weighted random
 * effect ids per action source and works out store discounts from local prices.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.Text.RegularExpressions;
using System;
using CalviNor;

public class DataCenter : QueueObject
{
    #region Basic data
    /// <summary>
    /// Set in Awake to the instance that awoke most recently, so other code can reach the loaded
    /// data without a scene lookup.
    /// </summary>
    public static DataCenter Instance;

    /// <summary>
    /// Keyed by investment Id. When the configuration repeats an Id, SetDataToDictionary keeps the
    /// first entry.
    /// </summary>
    public Dictionary<int, Investment> InvestmentList;
    /// <summary>
    /// Current purchase price for each investment Id. InvestmentIncreaseCalculation fills it, and
    /// UpdateInvestmentPrice refreshes an entry after each purchase or loss.
    /// </summary>
    public Dictionary<int, double> InvestmentPrices;

    /// <summary>
    /// Sorted by Id, so index n holds the miner bought when going from level n to level n+1.
    /// </summary>
    public List<Miner> MinerList;

    /// <summary>
    /// Sorted by Id and indexed by the saved container level, in the same way as MinerList.
    /// </summary>
    public List<OfflineContainer> OfflineContainerList;

    public List<Task> TaskList;
    public List<Achievement> AchievementList;

    public List<StyleUpgrade> StyleUpgradeList;

    public List<SuperCharge> SuperChargeList;

    public List<StoreItem> ExchangeList;

    public Dictionary<string, StoreProductType> StoreProductsDic;
    /// <summary>
    /// Maps a supercharge bundle id to its Quantity. The store setup rebuilds it whenever a
    /// superchargeList is present.
    /// </summary>
    public Dictionary<string, int> SuperChargeIdList;

    public List<PresetTask> PresetTaskList;
    #endregion
    #region Effect data
    public List<EventCardEffect> EventCardEffectList = new List<EventCardEffect>();

    public List<BasicEffect> UFOEffectList = new List<BasicEffect>();

    public List<SpinEffect> SpinEffectList = new List<SpinEffect>();
    public List<BasicEffect> PremiumSpinEffectList = new List<BasicEffect>();

    public List<BasicEffect> QuestEffectList = new List<BasicEffect>();

    public List<MailEffect> MailEffectList = new List<MailEffect>();

    public List<BasicEffect> SuperchargeEffectList = new List<BasicEffect>();

    /// <summary>
    /// Every effect from all seven source lists, keyed by Id. Effect Ids must therefore be unique
    /// across the lists, because Dictionary.Add throws on a repeat.
    /// </summary>
    public Dictionary<int, BasicEffect> EffectDictionary = new Dictionary<int, BasicEffect>();
    #endregion
    #region online store data
    public List<OnlineStoreItem> OnlineStoreList = new List<OnlineStoreItem>();

    /// <summary>
    /// Static and never cleared: each store reload overwrites entries by bundle id, but entries for
    /// removed bundles stay.
    /// </summary>
    public static Dictionary<string, int> IAPGemsQuantityList = new Dictionary<string, int>();

    public Dictionary<string, KeyLocalization> KeyLocalizationPair;
    /// <summary>
    /// Localized price strings keyed by mapped bundle id. CalculatePriceDiscount reads them.
    /// </summary>
    public static Dictionary<string, string> ProductLocalPriceList = new Dictionary<string, string>();
    #endregion
    #region Live data
    [HideInInspector]
    public double TemporaryInvestmentBonus = 1; 
    /// <summary>
    /// Raw temporary tap multiplier. The public TemporaryTapBonus getter combines it with
    /// ComboTapBonus.
    /// </summary>
    double temporaryTapBonus = 1;
    [HideInInspector]
    public double ComboTapBonus = 1;
    [HideInInspector]
    double investmentBonus = 1, tapBonus = 1;
    [HideInInspector]
    int premiumBonus = 1;

    int friendCount;
    int population;
    double friendBonus;
    double realTimeCash;
    #endregion
    #region Investment data
    /// <summary>
    /// Unmultiplied investment income, the sum of BaseCps times the owned count over all
    /// investments. Read it through BasicInvestmentIncrease to get the effective value.
    /// </summary>
    double basicInvestmentIncrease;
    [HideInInspector]
    public double TemporaryTapBonus
    {
        // Only the base part is settable. For example, a base of 2 with a combo of 1.5 reads back
        // as 3.
        get { return temporaryTapBonus * ComboTapBonus; }
        set { temporaryTapBonus = value; }
    }
    public double InvestmentBonus
    {
        // Example: investmentBonus 2 and friendBonus 0.2 give 2 * 1.2 = 2.4.
        get { return investmentBonus * (1 + FriendBonus); }
    }
    public double TapBonus
    {
        get { return tapBonus; }
    }

    public int PremiumBonus
    {
        get { return premiumBonus; }
    }
    public int FriendCount
    {
        get { return friendCount; }
    }
    public int Population
    {
        get { return population; }
    }
    public double FriendBonus
    {
        get { return friendBonus; }
    }
    public double RealTimeCash
    {
        get { return realTimeCash; }
        // Clamps cash at zero, so losses or overspending can never make the balance negative.
        set { realTimeCash = Math.Max(0, value); }
    }

    public double BasicInvestmentIncrease
    {
        // Example: raw 100, investmentBonus 2 and FriendBonus 0.2 give 100 * 2 * 1.2 = 240.
        get { return basicInvestmentIncrease * InvestmentBonus; }
    }
    #endregion
    #region Miner data
    /// <summary>
    /// Sum of the Modifier values of the miners owned, before tapBonus is applied.
    /// </summary>
    double basicTapIncrease;
    int maxMinerLevel;
    public double BasicTapIncrease
    {
        get { return basicTapIncrease * tapBonus; }
    }
    public double NextBasicTapIncrease
    {
        get
        {
            // The tap income after buying the next miner. It reads NextMiner, so it needs
            // MinerLevel to be below MaxMinerLevel.
            return BasicTapIncrease + NextMiner.Modifier * TapBonus;
        }
    }
    #endregion
    #region Offline container data
    /// <summary>
    /// Cached price of the next miner. It is 0 once the maximum level is reached.
    /// </summary>
    double minerPrice;
    double offlineContainerPrice;
    double offlineContainerVolume;
    int maxOfflineContainerLevel;
    #endregion

    // Use this for initialization
    public override void QueueStart()
    {
        // The status moves from Executing to Completed within this one synchronous call.
        status = QueueStatus.Executing;

        Debug.Log("Read Data");

        // The Set* loaders must run first, because the calculations below read InvestmentList,
        // MinerList and OfflineContainerList.
        SetGameConfiguration();

        SetQuestConfiguration();
        SetEffectConfiguration();
        SetStoreConfiguration();
        SetStyleConfiguration();

        SetPresetData();
        SetKeyLocalization();

        //Don't change the following order

        GameBonusCalculation();
        InvestmentIncreaseCalculation();
        TapIncreaseCalculation();
        OfflineContainerVolumeCalculation();

        // Cash is loaded only after the derived values are built. Nothing above reads it.
        LoadSave();

        QueueCompleted();
    }
    public override void QueueCompleted()
    {
        status = QueueStatus.Completed;
    }

    void Awake(){
        // Runs on Awake so that Instance is assigned when the component wakes, before the queue
        // starts it.
        Instance = this;
    }

    #region public

    public double GetIncreaseByTap()
    {
        // Effective per-tap income: raw miner sum * tapBonus * temporaryTapBonus * ComboTapBonus.
        return BasicTapIncrease * TemporaryTapBonus;
    }
    public double GetIncreaseByInvestment()
    {
        return BasicInvestmentIncrease * TemporaryInvestmentBonus;
    }
    public Investment GetInvestmentById(int i)
    {
        // Logs a missing Id before the dictionary lookup that follows.
        if (!InvestmentList.ContainsKey(i))
        {
            Debug.Log("Dont exist ID: " + i);
        }
        return InvestmentList[i];
    }
    public Investment GetFirstInvestment()
    {
        return GetInvestmentById(1);
    }
    public double GetInvestmentCPSById(int i)
    {
        // Per-second income of a single unit of this investment, with the permanent and friend
        // bonuses applied but not TemporaryInvestmentBonus.
        return InvestmentList[i].BaseCps * InvestmentBonus;
    }
    public double GetInvestmentPriceById(int i)
    {
        return InvestmentPrices[i];
    }
    public float GetInvestmentPricePercentageById(int i)
    {
        double price = InvestmentPrices[i];
        // Returns a 0 to 1 progress ratio for a buy button. For example, cash 30 against a price
        // of 120 gives 0.25, and any cash of at least the price gives 1.
        if (RealTimeCash >= price){
            return 1;
        }
        return (float)(RealTimeCash / price);
    }

    #region Miner
    public int MaxMinerLevel{
        get { return maxMinerLevel; }
    }
    public Miner CurrentMiner{
        // Assumes MinerLevel is at least 1, since level 1 maps to index 0.
        get { return MinerList[GameSave.MinerLevel - 1]; }
    }
    public Miner NextMiner
    {
        // Valid only while MinerLevel is below MaxMinerLevel. At the maximum level the index is
        // past the end of the list.
        get { return MinerList[GameSave.MinerLevel]; }
    }
    public double NextMinerPrice{
        get { return minerPrice; }
    }
    public float MinerPricePercentage{
        get
        {
            // At max level the price is 0, so this always returns 1.
            if (RealTimeCash >= minerPrice){
                return 1;
            }
            return (float)(RealTimeCash / minerPrice);
        }
    }
    #endregion
    #region Offline container
    public int MaxOfflineContainerLevel{
        get { return maxOfflineContainerLevel; }
    }
    public OfflineContainer NextOfflineContainer{
        // Like NextMiner, this is valid only below MaxOfflineContainerLevel.
        get { return OfflineContainerList[GameSave.OfflineContainerLevel]; }
    }
    public double NextOfflineContainerPrice{
        get { return offlineContainerPrice; }
    }
    public float OfflineContainerPricePercentage
    {
        get
        {
            if (RealTimeCash >= offlineContainerPrice){
                return 1;
            }
            return (float)(RealTimeCash / offlineContainerPrice);
        }
    }
    #endregion

    public int AmountOfInvestment {
        get { return InvestmentList.Count; }
    }
    public double OfflineContainerVolume {
        get { return offlineContainerVolume; }
    }
    public double NextOfflineContainerVolume {
        // The capacity the offline container would have after the next upgrade.
        get { return offlineContainerVolume + NextOfflineContainer.Modifier; }
    }

    /// <summary>
    /// Builds a list of (effect Id, weight) pairs for the given action source and lets
    /// Calculation.GetRandomID pick one Id from them. A source with no case leaves the list empty.
    /// </summary>
    public int GetRandomEffectID(ActionSource source, bool isAdv = false)
    {
        List<ProbabilitySet> set = new List<ProbabilitySet>();
        switch (source)
        {
            case ActionSource.EventCard:
                int level = GameSave.HighestInvestmentLevel;
                // Event cards switch to the advanced weights once the miner level reaches 10 or
                // the highest investment level reaches 5, whatever the caller passed.
                if(GameSave.MinerLevel >= 10 || level >= 5){
                    isAdv = true;
                }

                for (int i = 0; i < EventCardEffectList.Count; i++){
                    //when level =0, don't roll Stock market crash
                    if (level == 0 && EventCardEffectList[i].Id == 8){
                        continue;
                    }
                    set.Add(new ProbabilitySet(EventCardEffectList[i].Id, EventCardEffectList[i].GetProbability(isAdv)));
                }
                break;
            case ActionSource.Mail:
                for (int i = 0; i < MailEffectList.Count; i++)
                {
                    //Mail128_Price Decrease, no next time, don't roll this event
                    if (MailEffectList[i].Id == 31)
                    {
                        continue;
                    }
                    set.Add(new ProbabilitySet(MailEffectList[i].Id, MailEffectList[i].GetProbability(false)));
                }
                break;
            case ActionSource.Spin:
                for (int i = 0; i < SpinEffectList.Count; i++)
                {
                    // Only the spin and event card rolls pass isAdv through to the effect's
                    // weights. The other sources always use the basic weights.
                    set.Add(new ProbabilitySet(SpinEffectList[i].Id, SpinEffectList[i].GetProbability(isAdv)));
                }
                break;
            case ActionSource.PremiumSpin:
                for (int i = 0; i < PremiumSpinEffectList.Count; i++){
                    set.Add(new ProbabilitySet(PremiumSpinEffectList[i].Id, PremiumSpinEffectList[i].GetProbability(false)));
                }
                break;
            case ActionSource.Task:
                for (int i = 0; i < QuestEffectList.Count; i++){
                    set.Add(new ProbabilitySet(QuestEffectList[i].Id, QuestEffectList[i].GetProbability(false)));
                }
                break;
            case ActionSource.UFO:
                for (int i = 0; i < UFOEffectList.Count; i++)
                { 
                    // The effect with Id 14 is left out of UFO rolls once the daily gem reward has
                    // reached its daily maximum.
                    if (GameSave.DailyGemReward >= GameSave.MaxDailyGemReward && UFOEffectList[i].Id == 14){
                        continue;
                    }
                    set.Add(new ProbabilitySet(UFOEffectList[i].Id, UFOEffectList[i].GetProbability(false)));
                }
                break;
            default:
                break;
        }
        if (set != null)
        {
            return Calculation.GetRandomID(set, 0);
        }
        else
        {
            Debug.Log("DataCenter: Effect Setting problem or wrong source");
            return 0;
        }
    }

    public double TapIncreasePerTap()
    {
        // Credits the tap and returns the same amount. The second call to GetIncreaseByTap gives
        // the same value because adding cash does not change any bonus.
        RealTimeCash += GetIncreaseByTap();
        return GetIncreaseByTap();
    }
    public bool InvestmentPurchase(int id, out double price)
    {
        Investment inv = InvestmentList[id];
        // The price is reported through the out parameter even when the purchase fails, so the
        // caller can show it.
        price = GetInvestmentPriceById(id);
        if (price > RealTimeCash){
            return false;
        }

        RealTimeCash -= price;
        // Updates the cached raw income by one unit's BaseCps instead of recomputing the whole
        // sum.
        basicInvestmentIncrease += inv.BaseCps;
        // The saved count must rise before UpdateInvestmentPrice, which prices the next unit from
        // that count.
        GameSave.AddInvestmentByKey(id);
        UpdateInvestmentPrice(id);
        return true;
    }
    public bool MinerPurchase(out double price)
    {
        // Uses the current level as the index, because the list is sorted by Id and Ids start at
        // 1. For example, at level 3 the index is 3, which holds the miner with Id 4.
        Miner nextMiner = MinerList[GameSave.MinerLevel];

        if (nextMiner.Id != GameSave.MinerLevel + 1){
            Debug.LogWarning("DataCenter: MinerSetting may has problem. purchased miner's id must equal to minerlevel");
        }

        // Uses the configured Cost directly rather than the cached minerPrice.
        price = nextMiner.Cost;

        if (price > RealTimeCash) {
            return false;
        }

        RealTimeCash -= price;
        basicTapIncrease += nextMiner.Modifier;
        GameSave.MinerLevel++;
        // Runs after the level increment so the cached price moves to the next miner, or to 0 at
        // the maximum level.
        UpdateMinerPrice();
        return true;
    }
    public bool OfflineContainerPurchase(out double price)
    {
        OfflineContainer nextOfflineContainer = OfflineContainerList[GameSave.OfflineContainerLevel];

        if (nextOfflineContainer.Id != GameSave.OfflineContainerLevel + 1){
            Debug.LogWarning("DataCenter: OfflineContainerSetting may has problem. purchased OfflineContainer's id must equal to OfflineContainerLevel");
        }

        price = nextOfflineContainer.Cost;

        if (price > RealTimeCash){
            return false;
        }

        RealTimeCash -= price;
        offlineContainerVolume += nextOfflineContainer.Modifier;
        GameSave.OfflineContainerLevel++;
        // Refreshes the cached price for the new level, or sets it to 0 when the new level is the
        // maximum.
        UpdateOfflineContainerPrice();
        return true;
    }
    //collect
    public double OfflineClaimCollect()
    {
        double offlineClaimAmount = 0;
        //clear claim
        if (double.TryParse(GameSave.OfflineClaimAmount, out offlineClaimAmount)){
            Debug.Log("Got offline claim: " + offlineClaimAmount);
            RealTimeCash += offlineClaimAmount;
            GameSave.IsOfflineClaim = false;
            GameSave.OfflineClaimAmount = "0";
        }
        return offlineClaimAmount;
    }
    //claim
    public void OfflineClaimCalculation(int duration)
    {
        // Accumulates offline income into the saved claim string, capped at the container volume.
        // Example: income 10 per unit of duration, duration 60, old claim 100 and volume 500 give
        // min(700, 500) = 500.
        double increase = BasicInvestmentIncrease;
        if(increase > 0){
            double oldClaim;
            if(double.TryParse(GameSave.OfflineClaimAmount, out oldClaim)){
                GameSave.OfflineClaimAmount = (Math.Round(Math.Min(increase * duration + oldClaim, OfflineContainerVolume))).ToString();
            }
            else{
                // When the saved claim does not parse, it is treated as empty and only this
                // period's income counts.
                GameSave.OfflineClaimAmount = (Math.Round(Math.Min(increase * duration, OfflineContainerVolume))).ToString();
            }
            GameSave.IsOfflineClaim = true;
            Debug.Log("ActionController: Offline Claim has: " + GameSave.OfflineClaimAmount);
        }
        else{
            Debug.Log("ActionController: No offline claim because no investment");
        }
    }

    public int GetFullOfflineClaimRequireTime()
    {
        double increase = BasicInvestmentIncrease;
        if (increase > 0){
            double offlineClaimAmount;
            if (double.TryParse(GameSave.OfflineClaimAmount, out offlineClaimAmount)){
                // The number of duration units left until the container is full. Example: (500 -
                // 100) / 10 = 40. It returns -1 when there is no income.
                return (int)((OfflineContainerVolume - offlineClaimAmount) / increase);
            }
            return (int)((OfflineContainerVolume / increase));
        }
        return -1;
    }

    public double GainMainCurrencyWithModifier(float modifier)
    {
        // The income is floored at 1, so a player with no investments still receives the modifier
        // itself. Example: income 0 and modifier 50 give 50.
        double num = Math.Max(1,BasicInvestmentIncrease) * modifier;
        RealTimeCash += num;
        return num;
    }
    public int GainPremiumCurrency(int amount)
    {
        GameSave.Gem += amount;
        return amount;
    }

    public double LoseMainCurrencyWithModifier(double modifier)
    {
        // Returns a negative amount taken as a fraction of current cash. Example: cash 1000 and
        // modifier 0.25 give -250, leaving 750.
        double num = -1 * RealTimeCash * modifier;
        RealTimeCash += num;
        return num;
    }

    public void LoseInvestment()
    {
        if (GameSave.HighestInvestmentLevel == 0){
            Debug.LogWarning("LoseInvestment: HighestInvestmentLevel must greater than 0");
            return;
        }
        // Uses the highest investment level as the investment key to remove, and expects it to be
        // a valid key in InvestmentList.
        int i = GameSave.HighestInvestmentLevel;
        Debug.Log("DataCenter: Remove Investment " + i);
        // The saved count drops first, so UpdateInvestmentPrice prices the investment from the
        // reduced count.
        GameSave.ReduceLastInvestment();

        Investment inv = InvestmentList[i];
        basicInvestmentIncrease -= inv.BaseCps;
        UpdateInvestmentPrice(i);
    }
    public bool Exchange(int id, out double currncyAmount, out int premiumAmount)
    {
        // Looks the item up by list position. This matches the Id only when the sorted Ids run 0,
        // 1, 2 and so on; otherwise the code logs a warning and still uses the item at that
        // position.
        StoreItem si = ExchangeList[id];
        if (si.Id != id){
            Debug.LogWarning("Problem of exchange setting");
        }
        int premiumPrice = si.PremiumPrice;
        if (premiumPrice > GameSave.Gem){
            currncyAmount = 0;
            premiumAmount = 0;
            return false;
        }

        // Converts gems into cash scaled by current income, with income floored at 1. Example:
        // income 20 and Quantity 60 give 1200.
        currncyAmount = Math.Max(1, BasicInvestmentIncrease) * si.Quantity;
        premiumAmount = premiumPrice;
        RealTimeCash += currncyAmount;
        GameSave.Gem -= premiumPrice;
        return true;
    }
    public void UpdateFriendBonusData()
    {
        friendCount = PlayFabHelper.FriendCount;
        population = PlayFabHelper.Population;
        // The product of two ints, as a percentage. Example: population 5 and friend count 4 give
        // 20 / 100 = 0.2, which InvestmentBonus applies as a factor of 1.2.
        friendBonus = population * friendCount / 100f;
    }
    #endregion

    #region ItemDiscount
    /// <summary>
    /// A lazy cache for ItemDiscount. It is built on first read and rebuilt only by
    /// UpdatePriceDiscount.
    /// </summary>
    protected Dictionary<string, float> mItemDiscount;

    public Dictionary<string, float> ItemDiscount
    {
        get
        {
            if (mItemDiscount == null)
            {
                mItemDiscount = CalculatePriceDiscount();
            }

            return mItemDiscount;
        }
    }

    /// <summary>
    /// Call this after ProductLocalPriceList changes, because the cached discounts are not
    /// refreshed on their own.
    /// </summary>
    public void UpdatePriceDiscount()
    {
        mItemDiscount = CalculatePriceDiscount();
    }

    /// <summary>
    /// For each paid store item whose local price string parses, it computes the relative saving
    /// per gem against the item with Id 0. Example: the baseline is 0.99 for 100 gems (0.0099 each)
    /// and a pack is 3.99 for 500 gems (0.00798 each), giving (0.0099 - 0.00798) / 0.00798 ≈ 0.24.
    /// </summary>
    public Dictionary<string, float> CalculatePriceDiscount()
    {
        Dictionary<string, float> priceMultiplierPairs = new Dictionary<string, float>();
        string localPriceString;
        float localPrice;
        float first100GemsCost = 0;

        // Takes the first run of digits from the price string, with one optional separator
        // followed by more digits. For example, "$4.99" gives "4.99".
        Regex num = new Regex(@"\d+((.|,)\d+)?");
        for (int i = 0; i < OnlineStoreList.Count; i++)
        {
            if (OnlineStoreList[i].VideoReward)
            {
                continue;
            }

            string key = PluginWrapper.Instance.GetMappingPackageBundleId(Instance.OnlineStoreList[i].BundleID);
            if (DataCenter.ProductLocalPriceList.TryGetValue(key, out localPriceString) && float.TryParse(num.Match(localPriceString).Groups[0].Value, out localPrice))
            {
                float eachGemCost = localPrice / OnlineStoreList[i].Quantity;
                // The baseline is set only when the Id 0 item is reached. Items handled before it
                // in the list are compared against 0, which gives -1.
                if (OnlineStoreList[i].Id == 0)
                {
                    first100GemsCost = eachGemCost;
                }
                priceMultiplierPairs[key] = (first100GemsCost - eachGemCost) / eachGemCost;
            }
        }

        return priceMultiplierPairs;
    }
    #endregion ItemDiscount

    #region private Methods
    void SetGameConfiguration()
    {
        JSONNode GC = JSON.Parse(GameSetting.GameConfiguration);

        SetDataToDictionary<Investment>(GC["investmentList"].AsArray, out InvestmentList);

        SetDataToList<Miner>(GC["minerList"].AsArray, out MinerList);
        // Sorting by Id is what allows the purchase methods to index these lists by the saved
        // level.
        MinerList.Sort((Miner x, Miner y) => { return x.Id.CompareTo(y.Id);});

        SetDataToList<OfflineContainer>(GC["offlineContainerList"].AsArray, out OfflineContainerList);
        OfflineContainerList.Sort((OfflineContainer x, OfflineContainer y) => { return x.Id.CompareTo(y.Id);});

        // The maximum levels equal the number of configured entries.
        maxMinerLevel = MinerList.Count;
        maxOfflineContainerLevel = OfflineContainerList.Count;

        Debug.Log("MaxMinerLevel: " + maxMinerLevel);
        Debug.Log("MaxOfflineContainerLevel: " + maxOfflineContainerLevel);
    }

    void SetQuestConfiguration()
    {
        JSONNode QC = JSON.Parse(GameSetting.QuestConfiguration);

        SetDataToList<Task>(QC["taskList"].AsArray, out TaskList);
        TaskList.Sort((Task x, Task y) => { return x.Id.CompareTo(y.Id);});

        SetDataToList<Achievement>(QC["achievementList"].AsArray, out AchievementList);
        AchievementList.Sort((Achievement x, Achievement y)=>{ return x.Id.CompareTo(y.Id);});

        Debug.Log("Task Number: " + TaskList.Count);
        Debug.Log("Achievement Number: " + AchievementList.Count);
    }
    void SetStoreConfiguration()
    {
        // Reads the store JSON bundled in GameSetting. The public overload below can apply another
        // JSON string later.
        this.SetStoreConfiguration(GameSetting.StoreConfiguration);
    }

    public void SetStoreConfiguration(string jsonString)
    {
        // An empty or null string leaves all store data unchanged.
        if (!string.IsNullOrEmpty(jsonString))
        {
            try
            {
                // The product type map is rebuilt on each call. Sections missing from the JSON
                // then keep their previous lists but lose their product type entries.
                StoreProductsDic = new Dictionary<string, StoreProductType>();

                JSONNode StoreConfig = JSON.Parse(jsonString);

                if (StoreConfig["iapList"] != null)
                {
                    SetDataToList<OnlineStoreItem>(StoreConfig["iapList"].AsArray, out OnlineStoreList);
                    for (int i = 0; i < OnlineStoreList.Count; ++i)
                    {
                        // Bundles marked "N/A" and video reward items are not registered as
                        // purchasable products.
                        if (OnlineStoreList[i].BundleID != "N/A" && !OnlineStoreList[i].VideoReward)
                        {
                            StoreProductsDic[OnlineStoreList[i].BundleID] = StoreProductType.IAP;
                        }
                    }

                    // Put the IAP Gem Quantity in a dictionary
                    for (int i = 0; i < OnlineStoreList.Count; ++i)
                    {
                        // Unlike the product type map, this includes "N/A" and video reward
                        // entries.
                        IAPGemsQuantityList[OnlineStoreList[i].BundleID] = OnlineStoreList[i].Quantity;
                    }
                }

                // SuperCharge
                if (StoreConfig["superchargeList"] != null)
                {
                    SetDataToList<SuperCharge>(StoreConfig["superchargeList"].AsArray, out SuperChargeList);
                    SuperChargeList.Sort((SuperCharge x, SuperCharge y) => { return x.Id.CompareTo(y.Id); });

                    for (int i = 0; i < SuperChargeList.Count; ++i)
                    {
                        if (SuperChargeList[i].BundleID != "N/A")
                        {
                            StoreProductsDic[SuperChargeList[i].BundleID] = StoreProductType.SuperCharge;
                        }
                    }

                    // Put the SuperCharge Quantity in a dictionary
                    SuperChargeIdList = new Dictionary<string, int>();
                    for (int i = 0; i < SuperChargeList.Count; ++i)
                    {
                        SuperChargeIdList[SuperChargeList[i].BundleID] = SuperChargeList[i].Quantity;
                    }
                }

                if (StoreConfig["exchangeList"] != null)
                {
                    SetDataToList<StoreItem>(StoreConfig["exchangeList"].AsArray, out ExchangeList);
                    ExchangeList.Sort((StoreItem x, StoreItem y) => { return x.Id.CompareTo(y.Id);});

                    // The premium spin gets a fixed product key, and it is registered only when an
                    // exchangeList is present.
                    StoreProductsDic["premiumspin"] = StoreProductType.Spin;
                }
            }
            catch (Exception e)
            {
                // A parse failure is only logged. Any sections assigned before the exception stay
                // updated.
                Debug.Log("Update Store Data Fail: " + e.Message);
            }
        }
    }

    void SetEffectConfiguration()
    {
        JSONNode EC = JSON.Parse(GameSetting.EffectConfiguration);

        JSONArray effectArray = EC["eventCardEffectList"].AsArray;
        for (int i = 0; i < effectArray.Count; i++)
        {
            EventCardEffect effect = new EventCardEffect(effectArray[i]);
            EventCardEffectList.Add(effect);
            // The Id goes into both the source list and the shared dictionary. A repeated Id, even
            // in a different list, makes Add throw and stops the rest of the load.
            EffectDictionary.Add(effect.Id, effect);        
        }

        effectArray = EC["ufoEffectList"].AsArray;
        for (int i = 0; i < effectArray.Count; i++)
        {
            BasicEffect effect = new BasicEffect(effectArray[i]);
            UFOEffectList.Add(effect);
            EffectDictionary.Add(effect.Id, effect);
        }

        effectArray = EC["spinEffectList"].AsArray;
        for (int i = 0; i < effectArray.Count; i++)
        {
            SpinEffect effect = new SpinEffect(effectArray[i]);
            SpinEffectList.Add(effect);
            EffectDictionary.Add(effect.Id, effect);   
        }

        effectArray = EC["premiumSpinEffectList"].AsArray;
        for (int i = 0; i < effectArray.Count; i++)
        {
            BasicEffect effect = new BasicEffect(effectArray[i]);
            PremiumSpinEffectList.Add(effect);
            EffectDictionary.Add(effect.Id, effect);
        }

        effectArray = EC["questEffectList"].AsArray;
        for (int i = 0; i < effectArray.Count; i++)
        {
            BasicEffect effect = new BasicEffect(effectArray[i]);
            QuestEffectList.Add(effect);
            EffectDictionary.Add(effect.Id, effect);
        }

        effectArray = EC["mailEffectList"].AsArray;
        for (int i = 0; i < effectArray.Count; i++)
        {
            MailEffect effect = new MailEffect(effectArray[i]);
            MailEffectList.Add(effect);
            EffectDictionary.Add(effect.Id, effect);
        }

        effectArray = EC["superchargeEffectList"].AsArray;
        for (int i = 0; i < effectArray.Count; i++)
        {
            BasicEffect effect = new BasicEffect(effectArray[i]);
            SuperchargeEffectList.Add(effect);
            EffectDictionary.Add(effect.Id, effect);
        }

        Debug.Log("Total Effect Number: " + EffectDictionary.Count);
    }

    void SetStyleConfiguration()
    {
        StyleUpgradeList = new List<StyleUpgrade>();

        JSONNode SU = JSON.Parse(GameSetting.StyleUpgradeConfiguration);

        JSONArray suArray = SU["styleList"].AsArray;
        for (int i = 0; i < suArray.Count; i++)
        {
            StyleUpgrade su = new StyleUpgrade(suArray[i]);
            StyleUpgradeList.Add(su);
        }

        StyleUpgradeList.Sort((StyleUpgrade x, StyleUpgrade y) => { return x.Id.CompareTo(y.Id); });
    }

    void SetPresetData()
    {
        // A progress of -1 skips loading, and PresetTaskList then stays null.
        if (GameSave.PresetTaskProgress == -1){
            return;
        }

        JSONNode PD = JSON.Parse(GameSetting.PresetData);

        JSONArray ptArray = PD["tutorialTask"].AsArray;
        PresetTaskList = new List<PresetTask>();
        for (int i = 0; i < ptArray.Count; i++)
        {
            PresetTask pt = new PresetTask(ptArray[i]);
            PresetTaskList.Add(pt);
        }
        // Sorted by Order, not by Id, so that the tutorial tasks run in their configured sequence.
        PresetTaskList.Sort((PresetTask x, PresetTask y) => { return x.Order.CompareTo(y.Order); });
    }

    void SetKeyLocalization()
    {
        KeyLocalizationPair = new Dictionary<string, KeyLocalization>();
        JSONNode KM = JSON.Parse(GameSetting.KeyMessage);

        JSONArray keyArray = KM["keyMessage"].AsArray;
        for (int i = 0; i < keyArray.Count; i++)
        {
            KeyLocalization kc = new KeyLocalization(keyArray[i]);
            // Add throws if two key messages share a Key.
            KeyLocalizationPair.Add(kc.Key, kc);
        }
    }

    /// <summary>
    /// Creates each item with new T() and fills it through SetData. Unlike the dictionary variant
    /// below, it keeps duplicate Ids.
    /// </summary>
    void SetDataToList<T>(JSONArray array, out List<T> list) where T : GameDataObject, new()
    {
        list = new List<T>();
        for (int i = 0; i < array.Count; i++)
        {
            T t = new T();
            t.SetData(array[i]);
            list.Add(t);
        }
    }
    void SetDataToDictionary<T>(JSONArray array, out Dictionary<int, T> dic) where T : GameDataObject, new()
    {
        dic = new Dictionary<int, T>();
        for(int i = 0; i < array.Count; i++)
        {
            T t = new T();
            t.SetData(array[i]);
            // On a duplicate Id the first entry wins and later entries are dropped silently.
            if(!dic.ContainsKey(t.Id))
                dic.Add(t.Id, t);
        }
    }

    void LoadSave()
    {
        // TryParse writes straight into the field and bypasses the clamp at zero. When parsing
        // fails, the field is set to 0 anyway.
        if(!double.TryParse(GameSave.Cash, out realTimeCash)){
            RealTimeCash = 0;
        }
    }

    void GameBonusCalculation()
    {
        //refresh
        TemporaryInvestmentBonus = 1;
        // Clears temporary boosts so that each start begins from neutral multipliers.
        TemporaryTapBonus = 1;

        if (GameSave.IsDoubleCurrency){
            DoubleCurrencyPurchased();
        }

        //number increase for every reset
        double reset = GameSave.GameResetNumber + 1;
        investmentBonus *= reset;
        tapBonus *= reset;
    }

    public void DoubleCurrencyPurchased()
    {
        // Multiplies the bonuses instead of setting them, so each call doubles them again. It is
        // called once at start when the save has the double currency flag, and can also be called
        // after a purchase.
        investmentBonus *= 2;
        tapBonus *= 2;
        premiumBonus = 2;
    }

    void InvestmentIncreaseCalculation()
    {
        basicInvestmentIncrease = 0; 
        InvestmentPrices = new Dictionary<int,double>();
        foreach(KeyValuePair<int, Investment> inv in InvestmentList){
            // The owned count of each investment sets both its next price and its income. Example:
            // BaseCps 2 with 3 owned adds 6.
            int level = GameSave.GetInvestmentAmountByKey(inv.Key);

            InvestmentPrices.Add(inv.Value.Id, inv.Value.GetCost(level));
            basicInvestmentIncrease += inv.Value.BaseCps * level;
        }
        Debug.Log("BasicInvestmentIncrease: " + basicInvestmentIncrease);
    }

    void UpdateInvestmentPrice(int i)
    {
        Investment inv = InvestmentList[i];
        // Reprices the investment for its current saved count. Callers must update the count
        // first.
        InvestmentPrices[inv.Id] = inv.GetCost(GameSave.GetInvestmentAmountByKey(i));
    }

    void UpdateMinerPrice()
    {
        // At the top level there is no next miner, so 0 marks it as unavailable.
        if (GameSave.MinerLevel == MaxMinerLevel)
        {
            minerPrice = 0;
        }
        else
        {
            minerPrice = MinerList[GameSave.MinerLevel].Cost;
        }
    }

    void UpdateOfflineContainerPrice()
    {
        if(GameSave.OfflineContainerLevel == MaxOfflineContainerLevel)
        {
            offlineContainerPrice = 0;
        }
        else{
            offlineContainerPrice = OfflineContainerList[GameSave.OfflineContainerLevel].Cost;
        }
    }

    void TapIncreaseCalculation()
    {
        basicTapIncrease = 0;

        // The owned miners are capped by the global building limit before summing. Example: level
        // 3 adds the Modifier values at indices 0, 1 and 2.
        int level = Mathf.Min(GameSave.MinerLevel, GameSetting.MaxBaseBuildingLevel);

        for (int i = 0; i < level; i++)
        {
            basicTapIncrease += MinerList[i].Modifier;
        }
        // The price is cached here so that NextMinerPrice is valid before any purchase.
        UpdateMinerPrice();
        Debug.Log("BasicTapIncrease: " + basicTapIncrease);
    }

    void OfflineContainerVolumeCalculation()
    {
        offlineContainerVolume = 0;

        // Mirrors the tap calculation: it sums the Modifier of every owned container, capped at
        // the configured maximum, to get the total volume.
        int level = Mathf.Min(GameSave.OfflineContainerLevel, GameSetting.MaxOfflineContainerLevel);
        for (int i = 0; i < level; i++)
        {
            offlineContainerVolume += OfflineContainerList[i].Modifier;
        }
        UpdateOfflineContainerPrice();
        Debug.Log("OfflineConatinerVolume: " + offlineContainerVolume);
        Debug.Log("OfflineConatinerPrice: " + offlineContainerPrice);
    }
    #endregion
}

/// <summary>
/// A plain data holder with public settable properties only.
/// </summary>
public class DefaultSongData
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string FileName { get; set; }
    public string Artist { get; set; }
    public string Album { get; set; }
    public int Duration { get; set; }
    public string Key { get; set; }
    public string AlbumArt { get; set; }
    public bool CrossPromotion { get; set; }
    public string iOS { get; set; }
    public string Android { get; set; }
}

public struct Spawn
{
    /// <summary>
    /// The parameters come in (min, max) order and are stored in the matching fields.
    /// </summary>
    public Spawn(int min, int max) { this.maxSpawn = max; this.minSpawn = min; }
    public int maxSpawn;
    public int minSpawn;
}
