/*
 * Wraps the Muneris SDK in a singleton that fetches the virtual goods catalogue, keeps it by id
 * for purchases, and turns the visible goods into display records. It also handles the purchase,
 * restore, item-bundle and takeover callbacks, and reports app events. The constructor registers
 * the callback handlers and starts a first catalogue query. Later queries run when the envars
 * cargo changes or the network comes back online. Each successful query replaces the contents of
 * mGoods, so DoPurchase only goes ahead for ids returned by the latest successful query.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Muneris;
using Muneris.Appevent;
using Muneris.Takeover;
using Muneris.Virtualgood;
using System;
using Muneris.Virtualitem;
using Muneris.Messaging;

public class MunerisHelper : Muneris.Bridge.Singleton<MunerisHelper>
{
    /// <summary>
    /// Values are spaced by five; getVirtualGoodFlag maps annotation names onto them, and any
    /// unknown name gives None.
    /// </summary>
    public enum VirtualGoodFlag { None = 0, New = 5, Discount = 10, Hot = 15, Promotion = 20, Upgrade = 25 }
    
    private const string _LogPrefix = "[MunerisController] ";
    
    /// <summary>
    /// Used with the invariant culture to parse the startTime and endTime cargo strings: four-digit
    /// year, two-digit month and day, then 24-hour time with seconds.
    /// </summary>
    private const string _DateTimeFormat = "yyyy/MM/dd HH:mm:ss";
    
    /// <summary>
    /// Display record built from one visible VirtualGood; each time field keeps its default
    /// DateTime whenever its has...Limit flag is false.
    /// </summary>
    public class VirtualGoodData {
        public string id;
        
        /// <summary>
        /// Starts empty, but getVirtualGoodData replaces it with a list holding at most one flag.
        /// </summary>
        public List<VirtualGoodFlag> flags = new List<VirtualGoodFlag>();
        
        public List<string> categories;
        
        /// <summary>
        /// Text of the good's first annotation, or empty when it has no annotations.
        /// </summary>
        public string discountStr;
        
        public bool hasStartTimeLimit;
        
        public bool hasEndTimeLimit;
        
        public DateTime startTime;
        
        public DateTime endTime;
    }
    
    /// <summary>
    /// Holds the goods from the latest successful query, keyed by id, including hidden ones; the
    /// query callback clears and refills it, and DoPurchase reads it.
    /// </summary>
    private IDictionary<string, VirtualGood> mGoods = new Dictionary<string, VirtualGood>();
    
    /// <summary>
    /// Registers the takeover, purchase/restore and item-bundle handlers, then queries the
    /// catalogue; two more handlers re-run the query after a cargo change or a return to
    /// connectivity.
    /// </summary>
    private MunerisHelper()
    { 
        Callbacks.add(new TakeoverCallbacks());
        Callbacks.add(new PurchaseStatusCallbacks());
        Callbacks.add(new VirtualItemMessageCallbacks());
        DoVirtualGoodsQuery();
        
        Callbacks.add(new IDetectEnvarsCargoChangeCallbackDelegates((JsonObject cargo) => {
            Debug.Log(_LogPrefix + "Envars changed");
            DoVirtualGoodsQuery();
        }));
        
        Callbacks.add(new IDetectNetworkConnectivityChangeCallbackDelegates((bool online) => {
            // Going offline does nothing; only the change to online triggers a new query.
            if (online) {
                Debug.Log(_LogPrefix + "Came online");
                DoVirtualGoodsQuery();
            }
        }));
    }
    
#region IAP UI
    
    private static void UpdateIapUI(List<VirtualGoodData>  virtualGoodsData)
    {
    }
    
    /// <summary>
    /// Skips goods whose isVisible() is false, so the result can be shorter than the input, and
    /// keeps the order of the visible ones. Only the first annotation counts: annotations
    /// [("promo","20%"), ("hot","")] give flags [Promotion] and discountStr "20%".
    /// </summary>
    private static List<VirtualGoodData> getVirtualGoodData(List<VirtualGood> virtualGoods)
    {
        List<VirtualGoodData> returnList = new List<VirtualGoodData>();
        for (int i = 0, size = virtualGoods.Count; i < size; i++)
        {
            VirtualGood good = virtualGoods[i];
            if (!good.isVisible()) continue;
            
            List<VirtualGoodAnnotation> annotations = good.getAnnotations();
            
            List<VirtualGoodFlag> flags = new List<VirtualGoodFlag>();
            
            string discountStr = string.Empty;
            if (annotations != null && annotations.Count > 0) {
                VirtualGoodAnnotation anno = annotations[0];
                flags.Add(getVirtualGoodFlag(anno.getName()));
                discountStr = anno.getText();
            }
            
            bool hasStartTime, hasEndTime;
            DateTime startTime, endTime;
            
            JsonObject cargo = good.getCargo();
            // If the key is missing, the time stays at its default. If the value is present but
            // not in _DateTimeFormat, ParseExact throws; the catch then clears hasStartTime, so
            // one bad value never drops the good.
            hasStartTime = cargo.ContainsKey("startTime");
            try {
                startTime = hasStartTime ? DateTime.ParseExact(cargo["startTime"].ToString(), _DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture) : new DateTime();
            } catch (Exception e) {
                hasStartTime = false;
                startTime = new DateTime();
            }
            
            
            // Handled independently of startTime, so a good can have an end limit without a start
            // limit, or the reverse.
            hasEndTime = cargo.ContainsKey("endTime");
            try {
                endTime = hasEndTime ? DateTime.ParseExact(cargo["endTime"].ToString(), _DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture) : new DateTime();
            } catch (Exception e) {
                hasEndTime = false;
                endTime = new DateTime();
            }
            
            VirtualGoodData data = new VirtualGoodData() {
                id = good.getVirtualGoodId(),
                categories = good.getCategories(),
                flags = flags,
                discountStr = discountStr,
                hasStartTimeLimit = hasStartTime,
                hasEndTimeLimit = hasEndTime,
                startTime = startTime,
                endTime = endTime
            };
            returnList.Add(data);
        }
        return returnList;
    }
    
    /// <summary>
    /// Returns two fixed records. The first has Promotion and Discount flags and an end limit. The
    /// second sets only id and categories, so it keeps the empty flags list from the field
    /// initialiser and has no time limits.
    /// </summary>
    private static List<VirtualGoodData> getDummyVirtualGoodsData()
    {
        var goodsData = new List<VirtualGoodData>() {
            new VirtualGoodData() {
                id = "package1",
                categories = new List<string>(){"someCategory"},
                flags = new List<VirtualGoodFlag>() { VirtualGoodFlag.Promotion, VirtualGoodFlag.Discount },
                hasEndTimeLimit = true,
                endTime = DateTime.ParseExact("2015/12/01 00:00:00", _DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture)
            },
            new VirtualGoodData() {
                id = "package2",
                categories = new List<string>(){"anotherCategory"}
            }
        };
        return goodsData;
    }
    
    /// <summary>
    /// Matching is exact and case-sensitive, so "Promo" or "promotion" gives None; a null name also
    /// falls through to default.
    /// </summary>
    private static VirtualGoodFlag getVirtualGoodFlag(string annotationName)
    {
        switch (annotationName)
        {
            case "new":
                return VirtualGoodFlag.New;
            case "discount":
                return VirtualGoodFlag.Discount;
            case "hot":
                return VirtualGoodFlag.Hot;
            case "promo":
                return VirtualGoodFlag.Promotion;
            case "upgrade":
                return VirtualGoodFlag.Upgrade;
            default:
                return VirtualGoodFlag.None;
        }
    }
    
    /// <summary>
    /// Creates a find command, attaches the result callback and executes it. On an exception the
    /// callback logs and returns without touching mGoods, so the previous catalogue stays usable
    /// for DoPurchase.
    /// </summary>
    private void DoVirtualGoodsQuery()
    {
        FindVirtualGoodsCommand findVirtualGoodsCmd = VirtualGoods.find();
        if (findVirtualGoodsCmd != null)
        {
            findVirtualGoodsCmd.setCallback(new IFindVirtualGoodsCallbackDelegates((List<VirtualGood> virtualGoods, CallbackContext callbackContext, MunerisException exception) =>
            {
                if (exception != null)
                {
                    Debug.LogError(_LogPrefix + "Exception finding virtual goods: " + exception.Message);
                    return;
                }
                Debug.Log(_LogPrefix + "Found virtual goods count: " + virtualGoods.Count);
                
                // Clearing first drops goods the latest query no longer returns; if two goods
                // share an id, the later one overwrites the earlier.
                mGoods.Clear();
                foreach (VirtualGood good in virtualGoods) {
                    PrintVirtualGood(good);
                    mGoods[good.getVirtualGoodId()] = good;
                }
                
                // Built from the full result list, so hidden goods stay purchasable through mGoods
                // but are left out of the display records.
                List<VirtualGoodData> goodsData= getVirtualGoodData(virtualGoods);
                Debug.Log(_LogPrefix + "goodsData count: " + goodsData.Count);
                UpdateIapUI(goodsData);
                    
            }));
            findVirtualGoodsCmd.execute();
        } else {
            Debug.LogError(_LogPrefix + "Unable to create AppEvents command");
        }
    }

    
    /// <summary>
    /// Looks the id up in the cached catalogue, so an id requested before the first query completes
    /// is only logged as unknown. PurchaseStatusCallbacks, registered by the constructor, handles
    /// the purchase outcome.
    /// </summary>
    public void DoPurchase(string virtualGoodId) {
        if (mGoods.ContainsKey(virtualGoodId))
        {
            PurchaseVirtualGoodCommand purchaseCmd = mGoods[virtualGoodId].purchase();
            if (purchaseCmd != null)
            {
                purchaseCmd.execute();
            } else {
                Debug.LogError(_LogPrefix + "Failed to get purchase command");
            }
            
        } else {
            Debug.LogError(_LogPrefix + "No such virtual good: " + virtualGoodId);
        }
    }
    
    /// <summary>
    /// Uses no cached state. PurchaseStatusCallbacks.onRestoreVirtualGoods handles the restored
    /// goods.
    /// </summary>
    public void DoRestorePurchases() {
        RestoreVirtualGoodsCommand restoreCmd = VirtualGoods.restore();
        if (restoreCmd != null)
        {
            restoreCmd.execute();
        } else {
            Debug.LogError(_LogPrefix + "Failed to get restore command");
        }
    }
    
    private static void AddItemToInventory(string virtualItemId, int quantity = 1) {
    }
    
#endregion
    
#region Callbacks
    /// <summary>
    /// Only logs outcomes: cancelled, deferred and already-owned purchases are logged as
    /// information, and any other exception as an error.
    /// </summary>
    internal class PurchaseStatusCallbacks : ICallback, IPurchaseVirtualGoodCallback, IRestoreVirtualGoodsCallback {
    #region IPurchaseVirtualGoodCallback
        public void onPurchaseVirtualGood(VirtualGood virtualGood, CallbackContext callbackContext, MunerisException exception) {
            Debug.Log(_LogPrefix + "onVirtualGoodPurchase");
            if (exception != null) {
                if (exception is PurchaseCancelledException) {
                    Debug.Log(_LogPrefix + "purchase cancelled");
                } else if (exception is PurchaseDeferredException) {
                    Debug.Log(_LogPrefix + "purchase deferred");
                } else if (exception is VirtualGoodAlreadyOwnedException) {
                    Debug.Log(_LogPrefix + "item already owned");
                } else {
                    Debug.LogError(_LogPrefix + "purchase failed: " + exception.Message);
                }
            } else {
                Debug.Log(_LogPrefix + "purchased: " + virtualGood.getVirtualGoodId());
            }
        }
    #endregion

        
    #region IRestoreVirtualGoodsCallback
        /// <summary>
        /// Three cases are told apart: an exception, a null or empty list, and success, which logs
        /// one line per restored id.
        /// </summary>
        public void onRestoreVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, MunerisException exception) {
            Debug.Log(_LogPrefix + "onRestoreVirtualGoods");
            if (exception != null) {
                Debug.LogError(_LogPrefix + "restore failed: " + exception.Message);
            } else if (virtualGoods == null || virtualGoods.Count == 0) {
                Debug.Log(_LogPrefix + "Nothing has been restored.");
            } else {
                foreach (VirtualGood good in virtualGoods) {
                    Debug.Log(_LogPrefix + "Restored virtual good purchase: " + good.getVirtualGoodId());
                }
            }
        }
    #endregion

    }
    
    internal class VirtualItemMessageCallbacks : ICallback, IReceiveVirtualItemBundleMessageCallback {
        /// <summary>
        /// Sends the acknowledgment before reading the bundle, then passes each item id and
        /// quantity to AddItemToInventory. An exception anywhere, including from the
        /// acknowledgment, is caught and logged, and any items after the failing point are skipped.
        /// </summary>
        public void onReceiveVirtualItemBundleMessage(VirtualItemBundleMessage message) {
            Debug.Log(_LogPrefix + "onReceiveVirtualItemBundleMessage");
            try
            {
                if (message != null)
                {
                    message.sendAcknowledgment().execute();
                    VirtualItemBundle bundle = message.getVirtualItemBundle();
                    foreach (VirtualItemAndQuantity vig in bundle.getVirtualItemAndQuantities())
                    {
                        VirtualItem vi = vig.getVirtualItem();
                        Debug.Log(_LogPrefix + "received virtual item : " + vi.getVirtualItemId() + " x " + vig.getQuantity());
                        AddItemToInventory(vi.getVirtualItemId(), vig.getQuantity());
                    }
                } else {
                    Debug.LogError(_LogPrefix + "onReceiveVirtualItemBundleMessage: message was null");
                }
            } catch (Exception e) {
                Debug.LogError(_LogPrefix + "Failed getting virtual items from message: " + e.Message);
            }
        }
    }
    
    /// <summary>
    /// Logs each takeover stage and shows the built-in view on load when a response is present.
    /// getName puts "null" in place of a missing event, so no log line dereferences a null event.
    /// </summary>
    internal class TakeoverCallbacks : ICallback, ITakeoverCallback {
        public void onStartTakeoverRequest(TakeoverEvent takeoverEvent) {
            Debug.Log(_LogPrefix + "onStartTakeoverRequest: " + getName(takeoverEvent));
        }
        
        public void onLoadTakeover(TakeoverEvent takeoverEvent, TakeoverResponse takeoverResponse) {
            if (takeoverResponse != null) {
               takeoverResponse.showBuiltInView();
            }
        }
        
        public void onDismissTakeover(TakeoverEvent takeoverEvent) {
            Debug.Log(_LogPrefix + "onDismissTakeover: " + (takeoverEvent != null ? takeoverEvent.getEvent() : "null"));
        }
        
        public void onFailTakeover(TakeoverEvent takeoverEvent, MunerisException exception) {
            Debug.Log(_LogPrefix + "onFailTakeover: " + getName(takeoverEvent) + ": " + (exception != null ? exception.Message : string.Empty));
        }
        
        public void onEndTakeoverRequest(TakeoverEvent takeoverEvent) {
            Debug.Log("onEndTakeoverRequest: " + getName(takeoverEvent));
        }
        
        private static string getName(TakeoverEvent takeoverEvent) {
            return takeoverEvent != null ? takeoverEvent.getEvent() : "null";
        }
    }
#endregion
    
#region AppEvents
    
    private static Dictionary<string, int> aig;
    
    /// <summary>
    /// Fixed event names that the Show* methods pass to ReportAppEvent.
    /// </summary>
    private const string CUSTOMER_SUPPORT_EVENT = "customersupport";
    private const string MORE_APPS_EVENT = "moreapps";
    private const string PRIVACY_POLICY_EVENT = "privacypolicy";

    
    /// <summary>
    /// Logs one good's id, categories, annotations and cargo. Each list is joined with a trailing
    /// separator, e.g. categories ["a","b"] give "a, b, ".
    /// </summary>
    private static void PrintVirtualGood(VirtualGood good) {
        Debug.Log(_LogPrefix + "id: " + good.getVirtualGoodId());
        
        string categoryStr = string.Empty;
        
        List<string> categoryNames = good.getCategories();
        foreach (string s in categoryNames) {
            categoryStr += s + ", ";
        }
        
        string annotationStr = string.Empty;
        
        List<VirtualGoodAnnotation> annotations = good.getAnnotations();
        foreach (VirtualGoodAnnotation anno in annotations) {
            annotationStr += "name: " + anno.getName()
                    + " text: " + anno.getText()
                    + ", ";
        }
        
        Debug.Log(_LogPrefix + "categories: " + categoryStr);
        Debug.Log(_LogPrefix + "annotations: " + annotationStr);
        Debug.Log(_LogPrefix + "cargo: " + good.getCargo());
    }
    
    /// <summary>
    /// Parameters are attached only when given; with null the event goes out with none. If the
    /// command can't be created, the event is only logged as an error.
    /// </summary>
    public void ReportAppEvent(string eventName, Dictionary<string, string> parameters = null)
    {
        Debug.Log(_LogPrefix + "Reporting event " + eventName);
        ReportAppEventCommand command = AppEvents.report(eventName);
        if (command != null)
        {
            if (parameters != null)
            {
                command.setParameters(parameters);   
            }
            command.execute();
        }
        else {
            Debug.LogError(_LogPrefix + "Unable to create AppEvents command");
        }
    }
    
    /// <summary>
    /// The Show* methods only report a fixed event name and display nothing themselves.
    /// </summary>
    public void ShowCustomerSupport()
    {
        ReportAppEvent(CUSTOMER_SUPPORT_EVENT);
    }
    
    public void ShowMoreApps()
    {
        ReportAppEvent(MORE_APPS_EVENT);
    }
    
    public void ShowPrivacyPolicy()
    {
        ReportAppEvent(PRIVACY_POLICY_EVENT);    
    }

#endregion
}
