using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using System;
using Muneris;
using Muneris.Appevent;
using Muneris.Messaging;
using Muneris.Pushnotification;
using Muneris.Virtualgood;
using Muneris.Virtualitem;
using Newtonsoft.Json;
using Parse;
using GoogleMobileAds.Api;
using DalriTra;
using Facebook.Unity;
using SimpleJSON;
using CalviNor;

#if UNITY_ANDROID
using JsonObject = Muneris.JsonObject;
using Linkinfo = Muneris.JsonObject;
using LinkProperties = Muneris.JsonObject;
#else
using System.Linq;
using LitJson;
using JsonObject = LitJson.JsonData;
using Linkinfo = LitJson.JsonData;
using LinkProperties = LitJson.JsonData;
#endif
/// <summary>
/// Holder Script for storing references to all other scripts that need to interact with the plugin wrapper.
/// </summary>
public class PluginWrapper : MonoBehaviour
{
    //internal mapping
    public static Dictionary<string, string> StorePackageMapping = new Dictionary<string, string>();
    public static Dictionary<string, Dictionary<string, string>> RawPackageMapping = new Dictionary<string, Dictionary<string, string>>();

    //For debugging
    private string debugLogPrefix = "[PluginWrapper]";
    public delegate void resultCallback(bool success);
    public delegate void SetAgeCallback(bool isValidAge);
    public static event MethodVoid OnReceivedCargo;
    public static event SetAgeCallback OnAgeSet;
    public bool IsCOPPARequired = true;
    public bool IsValidAge = false;
    public float CrossPromotionRate = 0.1f;
    public float CrossPromotionRateForCOPPA = 0.0f;
    public bool IsCOPPAPass
    {
        get
        {
            return IsValidAge || !IsCOPPARequired;
        }
    }

    public const int PlacementId = 34005;
    public static PluginWrapper Instance;
    public static int AndroidOSVersion = -1;
    protected RemoteCreditCollection cachedRemoteCredits = null;
    public RemoteCreditCollection CachedRemoteCredits
    {
        get
        {
            if (cachedRemoteCredits == null)
            {
                cachedRemoteCredits = new RemoteCreditCollection(GameSave.CachedRemoteCredits);
            }
            return cachedRemoteCredits;
        }
    }
    protected List<string> m_RemoteCridetHistory;
    protected List<string> RemoteCridetHistory
    {
        get
        {
            if (m_RemoteCridetHistory == null)
            {

                m_RemoteCridetHistory = GameSave.RemoteCreditsHistory.DeserializeJsonObject<List<String>>();
            }
            return m_RemoteCridetHistory;
        }
    }
    public void SetRemoteCridetRecord(string id)
    {
        RemoteCridetHistory.Add(id);
        GameSave.RemoteCreditsHistory = JsonConvert.SerializeObject(RemoteCridetHistory);
    }
    public bool CheckRemoteCridetRecord(string id)
    {
        return RemoteCridetHistory.Contains(id);
    }
    public bool cargoDidReceived = false;

    public static PurchaseStatus CurrentPurchaseStatus = PurchaseStatus.Waiting;

    private List<VirtualGood> virtualGoodsList;
    public bool enableSpecialEventBundle = false;


    public Dictionary<string, SpecialEventBundleItem> specialEventBundleDict = new Dictionary<string, SpecialEventBundleItem>();
    public Dictionary<string, SpecialEventBundleItem> AvailableSpecialEventBundleDict
    {
        get
        {
            Dictionary<string, SpecialEventBundleItem> validBundle = new Dictionary<string, SpecialEventBundleItem>(specialEventBundleDict);

            foreach (KeyValuePair<string, SpecialEventBundleItem> entry in specialEventBundleDict)
            {
                if (Convert.ToDateTime(entry.Value.endDate) < DateTime.Now)
                {
                    validBundle.Remove(entry.Key);
                }
                if (GameSave.GetEventBundlePurchasedCount(entry.Key) >= 1 && entry.Value.consumable == false)
                {
                    validBundle.Remove(entry.Key);
                }
            }

            return validBundle;
        }
    }

    private GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;
    private bool rewardBasedEventHandlersSet = false;

    private InterstitialAd interstitial;
    private string munerisAPIUrl;
    protected bool didReceiveGeoIp = false;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);

    }

    //http://forum.unity3d.com/threads/setting-fullscreen-results-in-screen-going-black.435541/#post-3334472
    void OnApplicationFocus(bool isPause)
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;

    }
    void OnApplicationPause(bool isPause)
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    public string GetMappingPackageBundleId(string orgBundleId)
    {
        return orgBundleId;
    }

    // Use this for initialization
    void Start()
    {

        getAndroidOSVersion();
        Callbacks.set(
            new IPurchaseVirtualGoodCallbackDelegates(
                (VirtualGood virtualGood, CallbackContext callbackContext, MunerisException exception) =>
                {
                    PopupManager.CloseLoadingPopup(false);
                    if (exception == null)
                    {
                        Debug.Log("(PurchaseVirtualGoodCallback) purchase success");

                        try
                        {
                            UnityEngine.Analytics.Analytics.Transaction(
                                virtualGood.getVirtualGoodId(),
                                Convert.ToDecimal(virtualGood.getPriceAndCurrency().getPrice()),
                                virtualGood.getPriceAndCurrency().getCurrency()
                            );

                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }

                    }
                    else
                    {
                        CurrentPurchaseStatus = PurchaseStatus.Fail;
                        Debug.LogWarning("(PurchaseVirtualGoodCallback) purchase failed: " + exception.ToString());
                        if (exception is VirtualGoodAlreadyOwnedException || exception.ToString().Contains("Item Already Owned"))
                        {
                            PurchaseRestore();
                        }
                        else
                        {
                            if (!(exception is PurchaseCancelledException || exception.ToString().Contains("Bad response received")))
                            {
                                ActionController.Instance.OnIAPFail();
                            }
                        }
                    }
                }
            )
        );


        Callbacks.set(
              new ISendVirtualItemBundleAcknowledgmentCallbackDelegates(
                  (VirtualItemBundleAcknowledgment acknowledgment,
                      VirtualItemBundleAcknowledgment outboxAcknowledgment,
                      CallbackContext callbackContext,
                      MunerisException exception) =>
                  {

                      if (exception == null)
                      {
                          VirtualItemBundle virtualItemBundle = acknowledgment.getMessage().getVirtualItemBundle();

                          Debug.Log("(AcknowledgmentCallback)purchase success: " + virtualItemBundle.ToString());
                          CurrentPurchaseStatus = PurchaseStatus.Suceess;
                          foreach (var virtualItemAndQuantity in virtualItemBundle.getVirtualItemAndQuantities())
                          {
                              var virtualItem = virtualItemAndQuantity.getVirtualItem();
                              int quantity = virtualItemAndQuantity.getQuantity();
                              Debug.Log("(AcknowledgmentCallback)item bought: " + virtualItem.getName() + ", quantity: " + quantity);
                              string itemId = virtualItem.getVirtualItemId();
                              if (itemId == "Spin")
                              {
                                  GameSave.CachedPremiumSpin = true;
                              }
                              else
                              {

                                  string from = "iap";
                                  var source = acknowledgment.getMessage().getSource();
                                  if (source is SystemSource)
                                  {
                                      SystemSource systemSource = source as SystemSource;
                                      from = systemSource.getSystemId();


                                  }

                                  CachedRemoteCredits.RemoteCreditList.Add(
                                   new RemoteCredit(acknowledgment.getMessage().getMessageId(),
                                                    itemId,
                                                    acknowledgment.getMessage().getText(),
                                                    quantity,
                                                    from));
                                  GameSave.CachedRemoteCredits = CachedRemoteCredits.ToString();

                                  if (ActionController.Instance != null)
                                  {
                                      ActionController.Instance.CollectRemoteCredits();
                                  }
                              }
                          }
                      }
                      else
                      {
                          CurrentPurchaseStatus = PurchaseStatus.Fail;
                          Debug.LogWarning("(AcknowledgmentCallback)purchase failed: " + exception.ToString());
                          ActionController.Instance.OnIAPFail();
                      }

                  }
              )
         );

        Callbacks.set(
               new IReceiveVirtualItemBundleMessageCallbackDelegates(
                   (VirtualItemBundleMessage message) =>
                   {
                       Debug.Log("message.sendAcknowledgment().execute()");
                       message.sendAcknowledgment().execute();
                   }
               )
          );

        Callbacks.set(
             new IRestoreVirtualGoodsCallbackDelegates(
                 (List<VirtualGood> virtualGoods, CallbackContext callbackContext, MunerisException exception) =>
                 {
                     PopupManager.CloseLoadingPopup(true);
                     if (exception == null)
                     {
                         Debug.Log("(RestoreVirtualGoodsCallback) restore purchase success");
                         PopupManager.Instance.showRestoreResultPopup(true);
                     }
                     else
                     {
                         Debug.LogWarning("(RestoreVirtualGoodsCallback)restore purchase failed: " + exception.ToString());
                         PopupManager.Instance.showRestoreResultPopup(false);
                     }
                 }
             )
        );

        Callbacks.add(new MunerisTakeoverCallbacks());

        //http://munerismobileengine.com/mme.html#setupCargoCallbacks
        Callbacks.add(
            new IDetectEnvarsCargoChangeCallbackDelegates(
                (JsonObject cargo) =>
                {
                    JSONNode mycargo = JSON.Parse(cargo.ToString());
                    HandleMunerisCargo(mycargo);
                }
            )
        );

        Callbacks.add(
            new IDetectGeoIpLocationChangeCallbackDelegates(
                (GeoIpLocation location) =>
                {
                    Debug.Log("GeoIpLocation changed:" + location.getCountry());
                    OnDetectGeoIpLocationChange(location);
                }
            )
        );

        Callbacks.add(
            new IRegisterPushNotificationCallbackDelegates(
                (string registrationId, Muneris.Pushnotification.PushNotificationServiceProvider provider, MunerisException exception) =>
                {
                    if (exception == null)
                    {
                        Debug.Log("[PluginWrapper]installation id: " + Muneris.DeviceIdentifiers.getInstallationId().getId() + " registrationId: " + registrationId);
                    }
                    else
                    {
                        Debug.Log("[PluginWrapper]failed to register for push notification!Exception: " + exception.Message.ToString());
                    }

                }
            )
        );

        Debug.Log("[PluginWrapper]attempted to register for push notification");
        Muneris.Pushnotification.PushNotifications.registerDevice().execute();
        RequestProductDetail();

#if !UNITY_EDITOR
        Branch.initSession(CallbackWithBranchUniversalObject);
#endif
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
        Heyzap.HZInterstitialAd.Fetch();
        Heyzap.HZInterstitialAd.AdDisplayListener interstitialListener = delegate (string adState, string adTag)
        {
            if (adState.Equals("show"))
            {
                LogFlurryEvent("interstitial_show");
            }
            if (adState.Equals("hide"))
            {

            }
            if (adState.Equals("click"))
            {
                LogFlurryEvent("interstitial_click");
            }
            if (adState.Equals("failed"))
            {
            }
            if (adState.Equals("available"))
            {
            }
            if (adState.Equals("fetch_failed"))
            {
            }
            if (adState.Equals("audio_starting"))
            {
            }
            if (adState.Equals("audio_finished"))
            {


            }
        };
        Heyzap.HZInterstitialAd.SetDisplayListener(interstitialListener);


        Heyzap.HZIncentivizedAd.Fetch();

        Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            if (adState.Equals("failed"))
            {
                PluginWrapper.rewardVideoCallback.Invoke(false);

            }
            if (adState.Equals("incentivized_result_complete"))
            {
                rewardVideoCallback.Invoke(true);
                if (GameSave.Music == 1)
                {
                    DalriTra.MusicPlayerNew.Instance.resumeAudio();
                }

            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                Debug.Log("[HeyzapCallback]video incomplete");
                if (GameSave.Music == 1)
                {
                    DalriTra.MusicPlayerNew.Instance.resumeAudio();
                }
            }
            if (adState.Equals("audio_finished"))
            {
                Debug.Log("[HeyzapCallback]video audio finished");
                if (GameSave.Music == 1)
                {
                    DalriTra.MusicPlayerNew.Instance.resumeAudio();
                }
            }
            if (adState.Equals("hide"))
            {
                Debug.Log("[HeyzapCallback]video hidden");
                if (GameSave.Music == 1)
                {
                    DalriTra.MusicPlayerNew.Instance.resumeAudio();
                }
            }
            if (adState.Equals("available"))
            {
                EventManager.TriggerEvent("OnRewardVideoReady", true);
            }
        };
        Heyzap.HZIncentivizedAd.SetDisplayListener(listener);

        ///Override the built-in orientation system and set it to "any", so the video can be
        ///played full-screen in any orientation.
        SuperAwesome.SAVideoAd.setOrientationAny();

        ///Back Button. This will enable the back button on the SuperAwesome ad formats (Android only).
        SuperAwesome.SAVideoAd.enableBackButton();

        // Close button. Closes the SuperAwesome video player.
        SuperAwesome.SAVideoAd.enableCloseButton();

        // Disable the close button until the end of the video
        SuperAwesome.SAVideoAd.disableCloseAtEnd();

        // Load the placement so that it is cached and ready to be shown.
        SuperAwesome.SAVideoAd.load(PlacementId);

        // Callback called with the placement id and the SAEvent that happened.
        SuperAwesome.SAVideoAd.setCallback((placementId, evt) =>
        {

            Debug.Log("SAEvent: " + evt);

            switch (evt)
            {
                case SuperAwesome.SAEvent.adLoaded:
                    {
                        EventManager.TriggerEvent("OnRewardVideoReady", true);
                        /////     The ad was correctly loaded and can be shown any time.
                        break;
                    }
                case SuperAwesome.SAEvent.adFailedToLoad:
                    {
                        /////     The ad could not be loaded (no connection, unavailable ad, download error).
                        break;
                    }
                case SuperAwesome.SAEvent.adShown:
                    {
                        /////     The ad started to play; load again so that it can be shown next time.
                        SuperAwesome.SAVideoAd.load(PlacementId);
                        break;
                    }
                case SuperAwesome.SAEvent.adFailedToShow:
                    {
                        /////     A loaded ad could not be shown.
                        SuperAwesome.SAVideoAd.load(PlacementId);
                        rewardVideoCallback.Invoke(false);
                        break;
                    }
                case SuperAwesome.SAEvent.adClicked:
                    {
                        /////     The user clicked on the creative of the ad.
                        break;
                    }
                case SuperAwesome.SAEvent.adClosed:
                    {
                        /////     The ad was closed manually or automatically.
                        SuperAwesome.SAVideoAd.load(PlacementId);
                        if (GameSave.Music == 1)
                        {
                            DalriTra.MusicPlayerNew.Instance.resumeAudio();
                        }
                        break;
                    }
                case SuperAwesome.SAEvent.adEnded:
                    {
                        /////     The video ad has played all the way through.
                        rewardVideoCallback.Invoke(true);
                        break;
                    }
            }
        });

        Debug.Log("Admob: RequestRewardBasedVideo");
    }


    #region Admob Reward Video
    private void RequestRewardBasedVideo()
    {
#if UNITY_EDITOR
        string adUnitId = "unexpected_platform";
#elif UNITY_ANDROID
        string adUnitId = "YOUR_ADMOB_REWARDED_VIDEO_AD_UNIT_ID";
#else
        string adUnitId = "unexpected_platform";
#endif

        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        AdRequest request = new AdRequest.Builder().TagForChildDirectedTreatment(true).Build();
        this.rewardBasedVideo.LoadAd(request, adUnitId);

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        if (!rewardBasedEventHandlersSet)
        {
            this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
            this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
            this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
            this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
            this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
            this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
            rewardBasedEventHandlersSet = true;
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("Admob: HandleRewardBasedVideoLoaded");
        EventManager.TriggerEvent("OnRewardVideoReady", true);
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args)
    {
        Debug.Log("Admob: HandleRewardBasedVideoFailedToLoad");
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Debug.Log("Admob: HandleRewardBasedVideoOpened");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("Admob: HandleRewardBasedVideoStarted");
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("Admob: HandleRewardBasedVideoClosed");
        if (GameSave.Music == 1)
        {
            DalriTra.MusicPlayerNew.Instance.resumeAudio();
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("Admob: HandleRewardBasedVideoLeftApplication");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Debug.Log("Admob: HandleRewardBasedVideoRewarded");
        rewardVideoCallback.Invoke(true);
    }

    public void PlayAdmobAds()
    {
        if (AdmobHasAdAvailable())
        {
            rewardBasedVideo.Show();
        }
    }

    public bool AdmobHasAdAvailable()
    {
        return false; //Temporarily block Admob
    }
    #endregion

    #region Admob interstitial
    private void RequestInterstitial()
    {
#if UNITY_EDITOR
        string adUnitId = "unexpected_platform";
#elif UNITY_ANDROID
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
#else
        string adUnitId = "unexpected_platform";
#endif

        this.interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().TagForChildDirectedTreatment(true).Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    public void ShowAdmobInterstitial()
    {
        if (AdmobHasInterstitialAvailable())
        {
            this.interstitial.Show();
        }
    }

    public bool AdmobHasInterstitialAvailable()
    {
        return false; // Temporarily block Admob
    }

    #endregion

    #region SuperAwesome 

    public void PlaySAVideoAds()
    {
        /////     Play the SuperAwesome video ad, utilising the SAVideoAd class.
        if (SAHasAdAvailable())
        {
            SuperAwesome.SAVideoAd.play(PlacementId);
        }
    }

    public bool SAHasAdAvailable()
    {
        bool available = SuperAwesome.SAVideoAd.hasAdAvailable(PlacementId);
        if (!available)
        {
            SuperAwesome.SAVideoAd.load(PlacementId);
        }
        return available;
    }

    #endregion

    #region Heyzap
    public bool HeyzapHasAdAvailable()
    {
        return Heyzap.HZIncentivizedAd.IsAvailable();
    }
    #endregion

    public void HandleMunerisCargo(JSONNode cargoNode)
    {
        if (cargoNode["CrossPromotionRate"] != null)
        {
            CrossPromotionRate = cargoNode["CrossPromotionRate"].AsFloat;
        }
        if (cargoNode["CrossPromotionRateForCOPPA"] != null)
        {
            CrossPromotionRateForCOPPA = cargoNode["CrossPromotionRateForCOPPA"].AsFloat;
        }
        if (cargoNode["StorePackageMapping"] != null)
        {
            StorePackageMapping = cargoNode["StorePackageMapping"].AsObject.GetDictionaryStringString();
        }
        if (cargoNode["cn"] != null)
        {
            RawPackageMapping["cn"] = cargoNode["cn"].AsObject.GetDictionaryStringString();
        }
        if (cargoNode["alt"] != null)
        {
            RawPackageMapping["alt"] = cargoNode["alt"].AsObject.GetDictionaryStringString();
        }
        if (!CalviNor.Singleton<GetCountryCodeBridge>.Instance.CountryCodeFound)
        {
            CalviNor.Singleton<GetCountryCodeBridge>.Instance.GetCountryCode();
        }
        if (cargoNode["COPPA_Enable_Country_Dict"] != null)
        {
            COPPACountryList = cargoNode["COPPA_Enable_Country_Dict"].AsObject.GetDictionaryStringBool();
            GameSave.COPPACountries = JsonConvert.SerializeObject(COPPACountryList);
            StartCoroutine(UpdateAgeRatingWithGeoIpLocation());
        }
        if (cargoNode["KidAds_Enable_Country_Dict"] != null)
        {
            KidAdsCountryList = cargoNode["KidAds_Enable_Country_Dict"].AsObject.GetDictionaryStringBool();
        }
        JSONNode SpecialEventBundle;
        if ((SpecialEventBundle = cargoNode["SpecialEventBundle"]) != null)
        {
            enableSpecialEventBundle = SpecialEventBundle["enabled"].AsBool;
            if (enableSpecialEventBundle)
            {
                specialEventBundleDict = JsonConvert.DeserializeObject<Dictionary<string, SpecialEventBundleItem>>(SpecialEventBundle["bundles"].AsObject.ToString());

            }
        }
        if (OnReceivedCargo != null)
        {
            OnReceivedCargo();
        }
        cargoDidReceived = true;
    }

    public static int getAndroidOSVersion()
    {

        if (AndroidOSVersion < 0)
        {
            IntPtr version = AndroidJNI.FindClass("android/os/Build$VERSION");
            IntPtr fieldId = AndroidJNI.GetStaticFieldID(version, "SDK_INT", "I");
            AndroidOSVersion = AndroidJNI.GetStaticIntField(version, fieldId);
            return AndroidOSVersion;
        }
        else
        {
            return AndroidOSVersion;
        }
    }

    #region Branch

    protected void CallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error)
    {
        if (error != null)
        {
            System.Console.WriteLine("Oh no, something went wrong: " + error);
        }
        else if (linkProperties.controlParams.Count > 0)
        {
            System.Console.WriteLine("Branch initialization completed with the following params: " + universalObject.ToJsonString() + linkProperties.ToJsonString());
            JSONNode LinkData = JSON.Parse(universalObject.ToJsonString());
            if (LinkData["$canonical_identifier"] != null)
            {
                string playFabId = LinkData["$canonical_identifier"].Value;
                Debug.Log("Deep link playfab id : " + playFabId);
                PlayFabHelper.AddFriendWaitingList(playFabId);
            }
        }
    }

    public void ShareLink()
    {
        if (!PlayFabManager.IsLoggedIn)
        {
            return;
        }
        BranchUniversalObject branchUniversalObject = new BranchUniversalObject();
        string shareMessage = string.Format(CalviNor.Localization.Get("txt_invite_msg"), PlayFabManager.Instance.SelfFriendCode, CalviNor.Localization.Get("txt_app_name"));
        branchUniversalObject.canonicalIdentifier = PlayFabManager.Instance.SelfFriendCode;
        branchUniversalObject.title = CalviNor.Localization.Get("txt_app_name");
        branchUniversalObject.contentDescription = shareMessage;
        BranchLinkProperties branchLinkProperties = new BranchLinkProperties();
        branchLinkProperties.feature = "share";
        branchLinkProperties.channel = "facebook";

        Branch.shareLink(branchUniversalObject, branchLinkProperties, shareMessage, (Dictionary<string, object> url, string error) =>
        {
            if (error != null)
            {
                Debug.LogError("Branch.shareLink failed: " + error);
            }
            else
            {
                Debug.Log("Branch.shareLink shared params: " + url);
            }
        });
    }

    public void GetDeepLink(Branch.BranchCallbackWithUrl callback)
    {
        BranchUniversalObject branchUniversalObject = new BranchUniversalObject();
        string shareMessage = string.Format(CalviNor.Localization.Get("txt_invite_msg"), PlayFabManager.Instance.SelfFriendCode, CalviNor.Localization.Get("txt_app_name"));
        branchUniversalObject.canonicalIdentifier = PlayFabManager.Instance.SelfFriendCode;
        branchUniversalObject.title = CalviNor.Localization.Get("txt_app_name");
        branchUniversalObject.contentDescription = shareMessage;
        branchUniversalObject.metadata.Add("FriendCode", PlayFabManager.Instance.SelfFriendCode);
        BranchLinkProperties branchLinkProperties = new BranchLinkProperties();
        branchLinkProperties.feature = "share";
        branchLinkProperties.channel = "facebook";
        Branch.getShortURL(branchUniversalObject, branchLinkProperties, callback);
    }
    #endregion


    #region Muneris IAP
    /// <summary>
    /// Request product detail from the store
    /// </summary>
    public void RequestProductDetail()
    {
        if (!Application.isEditor)
        {
            VirtualGoods.find().setCallback(
                scheme: new IFindVirtualGoodsCallbackDelegates(
                    (List<VirtualGood> virtualGoods, CallbackContext callbackContext, MunerisException exception) =>
                    {
                        if (exception == null)
                        {
                            foreach (VirtualGood v in virtualGoods)
                            {
                                if (v.getAppStoreLocalizedData() != null && v.getAppStoreLocalizedData().getPriceAndCurrency() != null)
                                {
                                    Debug.Log("AppStoreLocalizedData of " + v.getVirtualGoodId() + ": " + v.getAppStoreLocalizedData().getPriceAndCurrency().ToString());
                                    DataCenter.ProductLocalPriceList[v.getVirtualGoodId()] = v.getAppStoreLocalizedData().getPriceAndCurrency().getPrice();
                                }
                                else
                                {
                                    Debug.Log("price and currency of " + v.getVirtualGoodId() + ": " + v.getPriceAndCurrency().getPrice());
                                    DataCenter.ProductLocalPriceList[v.getVirtualGoodId()] = v.getPriceAndCurrency().getPrice();
                                }
                            }
                            virtualGoodsList = virtualGoods;
                        }
                        else
                        {
                            Debug.LogWarning("error occur when requesting product detail: " + exception.ToString());
                        }
                    }
                )
            ).execute();
        }
    }

    /// <summary>
    /// Purchase restore.
    /// </summary>
    public void PurchaseRestore()
    {
        if (!CalviNor.AppDataManager.IsNetworkReachable)
        {
            CalviNor.PopupManager.CloseLoadingPopup(true);
            CalviNor.PopupManager.Instance.showNoInternetWarning();
            return;
        }
        Muneris.Virtualgood.VirtualGoods.restore().execute();
    }

    /// <summary>
    /// Purchase product by given product id.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    public void PurchaseProduct(string productId)
    {
        Debug.Log("preparing to purchase product: " + productId);
        if (virtualGoodsList != null)
        {
            foreach (VirtualGood v in virtualGoodsList)
            {
                if (v.getVirtualGoodId().Equals(productId))
                {
                    CurrentPurchaseStatus = PurchaseStatus.Waiting;
                    v.purchase().execute();
                    break;
                }
            }
        }
        else
        {
            Debug.LogWarning("Error: virtualGoodsList is not initialized!Will try to initialize again!");
            RequestProductDetail();
        }
    }

    public bool CheckIsIAPAvailable()
    {
        return !(virtualGoodsList == null);
    }
    #endregion
    #region CrossPromotion

    public void TryToTriggerCrossPromotion()
    {
        float rate = IsCOPPAPass ? CrossPromotionRate : CrossPromotionRateForCOPPA;
        if (UnityEngine.Random.Range(0f, 1f) <= rate)
        {
            if (!Application.isEditor)
            {
                if (AdmobHasInterstitialAvailable())
                {
                    ShowAdmobInterstitial();
                }
                else if (Heyzap.HZInterstitialAd.IsAvailable())
                {
                    Heyzap.HZInterstitialAd.Show();
                }
            }
            else
            {
                Debug.Log("InterstitialAd Triggered");
            }


        }
    }
    #endregion CrossPromotion

    #region Reward Video

    public bool IsVideoAvailable
    {
        get
        {
            if (AppDataManager.IsNetworkReachable)
            {
                if (Application.isEditor)
                {
                    return true;
                }
                if (IsKidAds())
                {
                    return (SAHasAdAvailable() || HeyzapHasAdAvailable() || AdmobHasAdAvailable());
                }
                else
                {
                    return (HeyzapHasAdAvailable() || AdmobHasAdAvailable());
                }
            }
            return false;
        }
    }
    public void ShowVideoAd()
    {
        StartCoroutine(showVideoAd());

    }
    IEnumerator showVideoAd()
    {
        if (IsVideoAvailable)
        {
            DalriTra.MusicPlayerNew.Instance.pauseAudio();
            while (DalriTra.MusicPlayerNew.Instance.audioIsPlaying())
            {
                yield return 1;
            }

            if (IsKidAds())
            {
                if (SAHasAdAvailable())
                {
                    PlaySAVideoAds();
                }
                else if (AdmobHasAdAvailable())
                {
                    PlayAdmobAds();
                }
                else
                {
                    Heyzap.HZIncentivizedAd.Show();
                }
            }
            else
            {

                if (AdmobHasAdAvailable())
                {
                    PlayAdmobAds();
                }
                else
                {
                    Heyzap.HZIncentivizedAd.Show();
                }
            }
        }
        yield return 1;
    }
    #endregion

    public static resultCallback rewardVideoCallback;
    public static resultCallback twitterLoginCallback;
    #region MakeNetworkRequest

    /// <summary>
    /// Present CustomerSupport screen by request takeover content via MunerisClient
    /// </summary>
    public void ShowCustomerSupport()
    {
        ExecuteTakeover("customersupport");
    }

    public void ShowAppleMusicHelpInfo()
    {
        ExecuteTakeover("AppleMusicHelpInfo");
    }

    /// <summary>
    /// Present TermsOfService screen by request takeover content via MunerisClient
    /// </summary>
    public void ShowTermsOfService()
    {
        Muneris.Appevent.AppEvents.report("TermsOfService").execute();
    }

    /// <summary>
    /// Present PrivacyPolicy screen by request takeover content via MunerisClient
    /// </summary>
    public void ShowPrivacyPolicy()
    {
        ExecuteTakeover("privacypolicy");
    }

    /// <summary>
    /// Present FacebookPage by request takeover content via MunerisClient
    /// </summary>
    public void ShowFacebookPage()
    {
        if (IsCOPPAPass)
        {
            Muneris.Appevent.AppEvents.report("FacebookPageLike").execute();
        }
    }

    /// <summary>
    /// Present MoreApps screen by request takeover content via MunerisClient
    /// </summary>
    public void ShowMoreApps()
    {
        ExecuteTakeover("moreapps");
    }

    /// <summary>
    /// Present RateApp by request takeover content via MunerisClient
    /// </summary>
    public void ShowRateApp()
    {
        if (IsCOPPAPass)
        {
            ExecuteTakeover("Rate");
        }
    }

    public void ShowCrossPromotionStorePage()
    {
        ExecuteTakeover("CrossPromotionStorePage");
    }

    /// <summary>
    /// Execute a takeover event with given identifier
    /// </summary>
    /// <param name="munerisEvent">Munerisevent identifier.</param>
    public void ExecuteTakeover(string munerisEvent)
    {
        Debug.Log("Try to execute event: " + munerisEvent);
        if (!MunerisTakeoverCallbacks.isLoadingTakeover)
            Muneris.Appevent.AppEvents.report(munerisEvent).execute();
    }

    /// <summary>
    /// Log to Flurry via Muneris Appevent Reporting
    /// </summary>
    /// <param name="eventName">Event name.</param>
    /// <param name="param">Parameter.</param>
    public void LogFlurryEvent(string eventName, Dictionary<string, string> param = null)
    {
        if (param == null)
        {
            AppEvents.report(eventName).execute();
        }
        else
        {
            AppEvents.report(eventName).setParameters(param).execute();
        }

    }

    /// <summary>
    /// Report to Muneris API
    /// </summary>
    /// <param name="song">Song information</param>
    /// <param name="munerisId">Muneris id</param>
    /// <param name="maxCombo">Max combo of 1st transition of current play</param>
    /// <param name="interval">Interval of the song</param>
    public IEnumerator ReportToMuneris(Song song, string munerisID, int maxCombo, float interval)
    {
        WWWForm form = new WWWForm();
        form.AddField("SongName", song.name);
        form.AddField("Artist", song.artist);
        form.AddField("Album", song.album);
        form.AddField("Length", song.duration.ToString());
        form.AddField("MunerisID", munerisID);
        form.AddField("MaxCombo", maxCombo);
        form.AddField("IntervalOf4thNote", interval.ToString());

        WWW query = new WWW(munerisAPIUrl, form);

        yield return query;

        if (query.error == null && query.isDone)
        {
        }
    }

    #endregion

    #region COPPA

    public void SetAgePolicyByCOPPA(bool isValidAge)
    {
        IsValidAge = isValidAge;
        if (OnAgeSet != null)
        {
            OnAgeSet(isValidAge);
        }
        StartCoroutine(SetAgeRating(isValidAge));
    }

    public void SetMunerisAgeRatingToAdult()
    {
        Muneris.MunerisClient.setAgeRating(Muneris.AgeRating.Adult);
    }

    IEnumerator SetAgeRating(bool isValidAge)
    {
        while (true)
        {
            if (Muneris.MunerisClient.isReady())
            {
                Muneris.MunerisClient.setAgeRating(isValidAge ? Muneris.AgeRating.Adult : Muneris.AgeRating.UnderAge);
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public IEnumerator UpdateAgeRatingWithGeoIpLocation()
    {
        bool receiveCountryCodeFromMuneris = false;
        while (!receiveCountryCodeFromMuneris)
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("muneris.android.impl.MunerisInternal");
                AndroidJavaObject MunerisInernal = jc.CallStatic<AndroidJavaObject>("getInstance");
                AndroidJavaObject MunerisContext = MunerisInernal.Call<AndroidJavaObject>("getMunerisContext");
                AndroidJavaObject GeoIpLocation = MunerisContext.Call<AndroidJavaObject>("getGeoIpLocation");
                string country = GeoIpLocation.Call<string>("getCountry");
                if (!string.IsNullOrEmpty(country))
                {
                    GameSave.GeoIpLocationCountryCode = country.ToLower();
                    receiveCountryCodeFromMuneris = true;
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("Receive country code from muneris error: " + e.Message);
            }
            if (!receiveCountryCodeFromMuneris)
            {
                yield return new WaitForSeconds(60);
            }


        }
        if (string.IsNullOrEmpty(GameSave.GeoIpLocationCountryCode))
        {
            yield break;
        }
        Debug.Log("Geo ip country: " + GameSave.GeoIpLocationCountryCode + " Is country in list " + IsCountryInCOPPAList());
        if (!IsCountryInCOPPAList())
        {
            IsCOPPARequired = false;
            SetMunerisAgeRatingToAdult();
        }
        yield return null;
    }
    #endregion

    #region COPPA Ads Region Check
    public bool IsCountryInCOPPAList()
    {
        if (string.IsNullOrEmpty(GameSave.GeoIpLocationCountryCode) || (COPPACountryList == null && string.IsNullOrEmpty(GameSave.COPPACountries)))
        {
            return true;
        }
        else
        {
            if (COPPACountryList != null)
            {
                bool isValid = false;
                return COPPACountryList.TryGetValue(GameSave.GeoIpLocationCountryCode, out isValid) && isValid;
            }
            else //Use settings from PlayerPrefs
            {
                var savedDic = JsonConvert.DeserializeObject<Dictionary<string, bool>>(GameSave.COPPACountries);
                bool isValid = false;
                return savedDic.TryGetValue(GameSave.GeoIpLocationCountryCode, out isValid) && isValid;
            }
        }
    }

    public static Dictionary<string, bool> COPPACountryList;
    public static Dictionary<string, bool> KidAdsCountryList;
    public bool IsKidAds()
    {
        if (KidAdsCountryList != null)
        {
            if (!string.IsNullOrEmpty(GameSave.GeoIpLocationCountryCode))
            {
                bool IsKidAds;
                if (KidAdsCountryList.TryGetValue(GameSave.GeoIpLocationCountryCode, out IsKidAds))
                {
                    return IsKidAds;
                }
            }
        }
        return false;
    }

    #endregion COPPA

    #region MakeNetworkCallback

    public void OnDetectGeoIpLocationChange(GeoIpLocation location)
    {
        if (!didReceiveGeoIp)
        {
            GameSave.GeoIpLocationCountryCode = location.getCountry().ToLower();

            StartCoroutine(UpdateAgeRatingWithGeoIpLocation());
        }
        didReceiveGeoIp = true;
    }

    #endregion
}
