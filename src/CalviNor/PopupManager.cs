/*
 * Creates, configures and shows the game's UI popups as children of this object. A popup is either
 * shown at once through showPopup or queued through AddPopupToQueueAndShow, in which case
 * SimplePopup.QueueStart later activates it and runs Init. Awake sets the static Instance, and
 * Start builds the PopupParams templates that the show methods later edit and pass on, so those
 * methods rely on Start having run. Named fields keep the last popup of each kind so later calls
 * can check whether it is still active or close it. While enabled, the manager listens to Timer
 * ticks and queues the offline-bonus popup when GameSave flags a claim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CalviNor
{
    public class PopupManager : MonoBehaviour, TimerCallback
    {
        /// <summary>
        /// Templates built once in Start and reused for every show. Some are edited in place before
        /// each show, so a popup gets whatever values were last written into its template.
        /// </summary>
        private PopupParams offlineBonusPopupParam, loadingPopupParam, noInternetPopupParam, notEnoughGemsPopupParam, 
            helloPopupParam, iSeePopupParam, rateAppPopupParam, restoreResultPopupParam;

		/// <summary>
		/// Set in Awake. The static CloseLoadingPopup and SimplePopup.QueueStart reach the manager
		/// through it, so it is null until a manager has woken.
		/// </summary>
		public static PopupManager Instance;

        /// <summary>
        /// GetPopupPrefab builds the load path from ToString(), so each name must match a prefab
        /// asset under Prefab/PopUp in a Resources folder.
        /// </summary>
        public enum PopupPrefab
        {
            LoadingPopup,
            SimplePopup,
            ConfirmPopup,
            SettingPopup,
            MusicPlayerPopup,
            JukeBoxPopup,
            ItunesPreviewPopup,
            RewardListPopup,
            DrawResultPopup,
            VideoOfferPopup,
            OfflineBonusPopup,
            LeaderBoardPopUp,
            TaskPopUp,
            CloudSavePopup,
            SocialNetworkSharingPopup,
            GameCenterPopup,
            BirthdayPopup,
            ResetConfirmPopup,
            SocialRankingPopup,
            HappyDancePopup,
            CharacterPurchasePopup,
            BankPopup,
            LimitedTimeOffersPopup,
            MiniSimplePopup,
        }

        /// <summary>
        /// Loads by the enum's name, so OfflineBonusPopup becomes Prefab/PopUp/OfflineBonusPopup. A
        /// missing asset, or one that is not a GameObject, gives null through the as cast.
        /// </summary>
        public static GameObject GetPopupPrefab(PopupPrefab popupType)
        {
           return Resources.Load("Prefab/PopUp/" + popupType.ToString()) as GameObject;
        }

        /// <summary>
        /// Same lookup by a raw name, for prefabs the enum does not list.
        /// </summary>
        public static GameObject GetPopupPrefab(string prefabName)
        {
            return Resources.Load("Prefab/PopUp/" + prefabName) as GameObject;
        }

		/// <summary>
		/// The last loader shown by ShowLoadingPopup. It is kept after closing so its activeSelf
		/// can be checked before showing another loader.
		/// </summary>
		SimplePopup _loadingPopup = null;
		public SimplePopup LoadingPopup
		{
			get
			{
				return _loadingPopup;
			}
		}
		//-------------------Popup references---------------
		SimplePopup _noInternetWarningPopup = null;
		SimplePopup _notEnoughGemsPopup = null;
		SimplePopup _offlineBonusPopup = null;
		SimplePopup _helloPopup = null;
		SimplePopup _iSeePopup = null;
		SimplePopup _rateAppPopup = null;
        SimplePopup _likeFBPagePopup = null;

        /// <summary>
        /// Most recent popup created here or started from the queue. haveActivePopup reads it, and
        /// SimplePopup.QueueStart overwrites it when a queued popup actually appears.
        /// </summary>
        [HideInInspector]
		public SimplePopup activePopup;

        // --- Start --- Timer Callback

        public void OnTimerUpdate()
        {
            // The flag is cleared before showing, so one claim queues at most one popup even
            // though this runs on every timer tick.
            if (GameSave.IsOfflineClaim)
            {
                GameSave.IsOfflineClaim = false;

                // A popup still active from an earlier claim is not duplicated. When it is
                // inactive or was never created, a new one is queued and the reference replaced.
                if (_offlineBonusPopup == null || !_offlineBonusPopup.gameObject.activeSelf)
                {
                    _offlineBonusPopup = Instance.AddPopupToQueueAndShow(offlineBonusPopupParam);
                }
            }
        }

        public void OnLowFrequencyTimerUpdate()
        {

        }

        // --- End --- Timer Callback

		void Start()
		{
            offlineBonusPopupParam = new PopupParams(GetPopupPrefab(PopupManager.PopupPrefab.OfflineBonusPopup));
            // CloseThisPopup invokes simpleDismissAction, so every close path of the bonus popup
            // runs CollectOfflineClaim.
            offlineBonusPopupParam.simpleDismissAction = new MethodVoid(ActionController.Instance.CollectOfflineClaim);

            loadingPopupParam = new PopupParams(GetPopupPrefab(PopupPrefab.LoadingPopup));

			noInternetPopupParam = new PopupParams(GetPopupPrefab(PopupPrefab.SimplePopup));
			noInternetPopupParam.title = "txt_notice";
            noInternetPopupParam.description = "txt_connection_fail";

            notEnoughGemsPopupParam = new PopupParams(GetPopupPrefab(PopupPrefab.SimplePopup));
            notEnoughGemsPopupParam.title = "txt_oops";
            notEnoughGemsPopupParam.confirmText = "txt_yes";
            notEnoughGemsPopupParam.dismissText = "txt_no";

            restoreResultPopupParam = new PopupParams(GetPopupPrefab(PopupPrefab.SimplePopup));
            restoreResultPopupParam.title = "txt_restore_purchase";
            restoreResultPopupParam.description = "txt_purchase_restored";

            // The three rating-flow templates exist only while the rating popup has not yet been
            // shown. The hello popup leads to the rating popup on confirm and to the feedback
            // popup on dismiss.
            if (!GameSave.HaveShownRatingPopup)
            {
				iSeePopupParam = new PopupParams(GetPopupPrefab(PopupPrefab.ConfirmPopup));
				iSeePopupParam.title = "txt_i_see";
				iSeePopupParam.description = "txt_give_feedback";
                iSeePopupParam.confirmText = "txt_sure";
                iSeePopupParam.simpleConfirmAction = new MethodVoid(delegate() 
                {
                    Application.OpenURL("mailto:support@studio.example");
                });
                iSeePopupParam.dismissText = "txt_no_thanks";

				rateAppPopupParam = new PopupParams(GetPopupPrefab(PopupPrefab.ConfirmPopup));
				rateAppPopupParam.title = "txt_rating_title";
				rateAppPopupParam.description = "txt_give_rating";
                rateAppPopupParam.confirmText = "txt_sure";
				// _rateAppPopup is read when the button is pressed, not here, so it is the popup
				// that showRatingPopup last stored.
				rateAppPopupParam.simpleConfirmAction = new MethodVoid(delegate() { PluginWrapper.Instance.ShowRateApp(); _rateAppPopup.CloseThisPopup(); });
                rateAppPopupParam.dismissText = "txt_no_thanks";

				helloPopupParam = new PopupParams(GetPopupPrefab(PopupPrefab.ConfirmPopup));
				helloPopupParam.title = "txt_hello";
				helloPopupParam.description = "txt_enjoying_game";
                helloPopupParam.confirmText = "txt_sure";
				helloPopupParam.simpleConfirmAction = new MethodVoid(delegate() { Instance.showRatingPopup(); });
                helloPopupParam.dismissText = "txt_not_really_enjoyed";
				helloPopupParam.simpleDismissAction = new MethodVoid(delegate() { Instance.showISeePopup(); });
            }

			// Runs the same thank-you check as a resume, for a player who comes back from the
			// Facebook page through a fresh launch rather than a resume.
			if (GameSave.FacebookPageWent && !GameSave.FacebookPageLiked)
				OnApplicationPause(false);
		}

        /// <summary>
        /// Subscribes only while enabled. OnDisable removes the same handlers, so a disabled
        /// manager gets no ticks.
        /// </summary>
        void OnEnable()
        {
            Timer.UpdateFunction += OnTimerUpdate;
            Timer.LowFrequencyUpdateFunction += OnLowFrequencyTimerUpdate;
        }

        void OnDisable()
        {
            Timer.UpdateFunction -= OnTimerUpdate;
            Timer.LowFrequencyUpdateFunction -= OnLowFrequencyTimerUpdate;
        }

        void Awake()
		{
			// Set in Awake so it exists before Start runs. The PopupParams templates are only
			// built later, in this object's Start.
			Instance = this;
		}

		/// <summary>
		/// True only while the last tracked popup exists and its GameObject is active. Closing
		/// deactivates a popup, so a closed popup counts as none.
		/// </summary>
		public bool haveActivePopup()
		{
			if(activePopup != null && activePopup.gameObject.activeSelf)
				return true;

			return false;
		}

		/// <summary>
		/// Instantiates the prefab through ReuseableObjectManager under this manager and leaves it
		/// inactive. The params are stored before queueing because QueueStart completes at once
		/// without them and otherwise runs Init with them.
		/// </summary>
		public SimplePopup AddPopupToQueueAndShow(PopupParams parameters) 
		{
			GameObject newPopup = ReuseableObjectManager.Instantiate(parameters.prefab, Vector3.zero, new Quaternion(0, 0, 0, 0));
			newPopup.transform.SetParent(this.transform, false);
			newPopup.transform.localScale = Vector3.one;
			newPopup.SetActive(false);
			activePopup = newPopup.GetComponent<SimplePopup>();
			activePopup.popupparams = parameters;
			QueueSystem.AddQueueWithExecution(activePopup);
			return activePopup;
		}

		/// <summary>
		/// Shows the popup at once with no queue. It plays the show sound, parents the popup here
		/// and moves it last among siblings so it draws above earlier popups, then runs Init, which
		/// starts the open animation and registers the back action.
		/// </summary>
		public SimplePopup showPopup(PopupParams parameters)
		{
			SoundManager.Instance.Play("popup_Show", false);
            GameObject newPopup = ReuseableObjectManager.Instantiate(parameters.prefab, Vector3.zero, new Quaternion(0, 0, 0, 0));
            newPopup.transform.SetParent(this.transform, false);
			newPopup.transform.localScale = Vector3.one;
            newPopup.transform.SetAsLastSibling();
			// Activated only when the pooled object comes back inactive.
			if(!newPopup.activeSelf)
				newPopup.SetActive(true);

			activePopup = newPopup.GetComponent<SimplePopup>();
			activePopup.popupparams = parameters;
			activePopup.Init(parameters);
			return activePopup;
		}

		/// <summary>
		/// With no network the caller gets the no-internet warning back instead of the popup it
		/// asked for, whatever queue says.
		/// </summary>
		public SimplePopup ShowPopupBeforeVerifiedNetworkStatus(PopupParams parameters, bool queue)
		{
			if (AppDataManager.IsNetworkReachable)
			{
				if (queue)
					return AddPopupToQueueAndShow(parameters);
				else
					return showPopup(parameters);
			}
			else
				return showNoInternetWarning();
		}

		/// <summary>
		/// Guard for network features. It returns true when the network is reachable; otherwise it
		/// shows the warning and returns false so the caller can stop.
		/// </summary>
		public bool TryExecuteNetworkFunction()
		{
			if (!AppDataManager.IsNetworkReachable)
            {
                showNoInternetWarning();
                return false;
            }
            else
                return true;
		}

		/// <summary>
		/// Static variant that parents the popup to a canvas the caller gives. It neither plays the
		/// show sound nor updates activePopup, so haveActivePopup does not see popups shown this
		/// way.
		/// </summary>
		public static SimplePopup ShowPopupOnCanvas(PopupParams parameters, Transform canvas)
		{
			GameObject newPopup = ReuseableObjectManager.Instantiate(parameters.prefab, Vector3.zero, new Quaternion(0, 0, 0, 0));
			newPopup.transform.SetParent(canvas, false);
			newPopup.transform.localScale = Vector3.one;
			newPopup.transform.SetAsLastSibling();
			SimplePopup popup = newPopup.GetComponent<SimplePopup>();
			popup.popupparams = parameters;
			popup.Init(parameters);

			return popup;
		}

        /// <summary>
        /// The pending timeout coroutine, kept as its IEnumerator so the same object can be passed
        /// to StopCoroutine. Null when no timeout is pending.
        /// </summary>
        object LoadingPopupTimeout = null;

		/// <summary>
		/// An active loader is returned as is, so a second call with other arguments has no effect.
		/// Otherwise the shared loadingPopupParam is reconfigured: showDismissButton also decides
		/// whether the back action may close the loader. With timeout set, the loader closes after
		/// time seconds (10 by default) without running its dismiss action.
		/// </summary>
		public SimplePopup ShowLoadingPopup(bool showDismissButton = true, MethodVoid simpleDismissAction = null, bool timeout = false, int time = 10)
		{
			if (_loadingPopup != null && _loadingPopup.gameObject.activeSelf)
				return _loadingPopup;

			loadingPopupParam.showDismissButton = showDismissButton;
			loadingPopupParam.allowBackAction = showDismissButton;

			// Assigned in both branches because loadingPopupParam is shared; an action from an
			// earlier call would otherwise remain.
			if(simpleDismissAction != null)
				loadingPopupParam.simpleDismissAction = simpleDismissAction;
			else loadingPopupParam.simpleDismissAction = null;

			// A loader closed by its own button leaves its timeout pending; it must not close this one.
			ClearLoadingPopupTimeout();
			_loadingPopup = showPopup(loadingPopupParam);

			if(timeout)
            {
                LoadingPopupTimeout = TimeOutLoadingPopup(time);
                StartCoroutine((IEnumerator)LoadingPopupTimeout);
            }
                

			return _loadingPopup;
		}

		/// <summary>
		/// Does nothing unless the loader is active. Passing false strips the dismiss action first,
		/// so CloseThisPopup closes the loader without the caller's callback. The pending timeout
		/// is stopped in both cases.
		/// </summary>
		public static void CloseLoadingPopup(bool callSimpleDismissAction = true)
		{
			if (Instance != null && Instance.LoadingPopup != null && Instance.LoadingPopup.gameObject.activeSelf)
			{
                if (!callSimpleDismissAction)
                    Instance.LoadingPopup.removeSimpleDismissAction();

                Instance.ClearLoadingPopupTimeout();
				Instance.LoadingPopup.CloseThisPopup();
			}
		}

        public void ClearLoadingPopupTimeout()
        {
            if (LoadingPopupTimeout != null)
            {
                StopCoroutine((IEnumerator)LoadingPopupTimeout);
                LoadingPopupTimeout = null;
            }
        }

        /// <summary>
        /// Waits the given number of seconds, then closes the loader without its dismiss action. It
        /// has no effect if the loader is already inactive.
        /// </summary>
        IEnumerator TimeOutLoadingPopup(int second)
        {
            yield return new WaitForSeconds(second);
            CloseLoadingPopup(false);
        }

		/// <summary>
		/// Closes any warning still open before showing a new one, so repeated failures leave one
		/// warning rather than a stack.
		/// </summary>
		public SimplePopup showNoInternetWarning()
		{
			closeNoInternetWarning();
			_noInternetWarningPopup = showPopup(noInternetPopupParam);
			return _noInternetWarningPopup;
		}

		public void closeNoInternetWarning()
		{
			if (_noInternetWarningPopup != null && _noInternetWarningPopup.gameObject.activeSelf)
			{
				_noInternetWarningPopup.CloseThisPopup();
			}
		}

		/// <summary>
		/// With a confirm action, it uses the two-button ConfirmPopup and the not-enough-premium
		/// text. Without one, it uses the one-button SimplePopup with a close label and both
		/// actions cleared. Both branches set the confirm action, so none carries over from an
		/// earlier call.
		/// </summary>
		public SimplePopup ShowNotEnoughGemsPopup(MethodVoid simpleConfirmAction = null)
        {
            CloseNotEnoughGemsPopup();

            if (simpleConfirmAction != null)
            {
                notEnoughGemsPopupParam.prefab = GetPopupPrefab(PopupPrefab.ConfirmPopup);
                notEnoughGemsPopupParam.simpleConfirmAction = simpleConfirmAction;
                notEnoughGemsPopupParam.dismissText = "txt_no";
                // The localized text is a format string whose {0} receives the localized currency
                // name.
                notEnoughGemsPopupParam.description = string.Format(Localization.Get("txt_not_enough_premium"), Localization.Get("txt_premium_currency_name"));
            }
            else
            {
                notEnoughGemsPopupParam.prefab = GetPopupPrefab(PopupPrefab.SimplePopup);
                notEnoughGemsPopupParam.simpleConfirmAction = null;
                notEnoughGemsPopupParam.simpleDismissAction = null;
                notEnoughGemsPopupParam.dismissText = "txt_close";
                notEnoughGemsPopupParam.description = string.Format(Localization.Get("txt_sorry_not_enough_gems"), Localization.Get("txt_premium_currency_name"));
            }

            _notEnoughGemsPopup = showPopup(notEnoughGemsPopupParam);
            return _notEnoughGemsPopup;
        }

        public void CloseNotEnoughGemsPopup()
        {
            if (_notEnoughGemsPopup != null && _notEnoughGemsPopup.gameObject.activeSelf)
            {
                _notEnoughGemsPopup.CloseThisPopup();
            }
        }

		/// <summary>
		/// showHelloPopup, showISeePopup and showRatingPopup use templates that Start builds only
		/// while the rating popup has not yet been shown.
		/// </summary>
		public SimplePopup showHelloPopup()
		{
			_helloPopup = showPopup(helloPopupParam);
			return _helloPopup;
		}

		public SimplePopup showISeePopup()
		{
			_iSeePopup = showPopup(iSeePopupParam);
			return _iSeePopup;
		}

		public SimplePopup showRatingPopup()
		{
			_rateAppPopup = showPopup(rateAppPopupParam);
			return _rateAppPopup;
		}

		/// <summary>
		/// Only the description key changes between success and failure; the title stays the
		/// restore-purchase key.
		/// </summary>
		public void showRestoreResultPopup(bool result = true)
		{
			if (result) {
				restoreResultPopupParam.description = "txt_purchase_restored";
			} else {
                restoreResultPopupParam.description = "txt_failure";
			}
			showPopup(restoreResultPopupParam);
		}

        /// <summary>
        /// Offered only when the COPPA check passes and the player has never gone to the page. Both
        /// actions set FacebookPageWent, so the popup is not offered again; the dismiss action also
        /// sets FacebookPageLiked.
        /// </summary>
        public void ShowLikeFacebookPage()
        {
            if (PluginWrapper.Instance.IsCOPPAPass)
            {
                if (!GameSave.FacebookPageWent)
                {
                    PopupParams likeFBPagePopupParam = new PopupParams(PopupPrefab.ConfirmPopup);
                    likeFBPagePopupParam.title = "txt_thankyou";
                    likeFBPagePopupParam.description = "txt_like_fb_page_content";
                    likeFBPagePopupParam.confirmText = "txt_sure";
                    likeFBPagePopupParam.simpleConfirmAction = new MethodVoid(delegate ()
                    {
                        GameSave.FacebookPageWent = true;
                        SocialNetworkWrapper.Instance.RedirectPlayerToFacebookPage();
                        // The popup is read from the field when the button is pressed, after
                        // showPopup has stored it.
                        _likeFBPagePopup.CloseThisPopup();
                    });
                    likeFBPagePopupParam.simpleDismissAction = new MethodVoid(delegate ()
                    {
                        GameSave.FacebookPageWent = true;
                        GameSave.FacebookPageLiked = true;
                    });
                    likeFBPagePopupParam.dismissText = "txt_no_thanks";
                    _likeFBPagePopup = showPopup(likeFBPagePopupParam);
                }
            }
        }

		/// <summary>
		/// On resume, a player marked as having gone to the page but not as liked gets a one-time
		/// thank-you. FacebookPageLiked is set first so later resumes skip it.
		/// </summary>
		void OnApplicationPause(bool pauseStatus)
		{
			if (!pauseStatus && GameSave.FacebookPageWent && !GameSave.FacebookPageLiked) {
				GameSave.FacebookPageLiked = true;
				PopupParams likeFBPagePopupParam = new PopupParams(PopupPrefab.SimplePopup);
				likeFBPagePopupParam.title = "txt_thankyou";
				likeFBPagePopupParam.description = "txt_thanks_support";
				likeFBPagePopupParam.dismissText = "txt_ok";
				likeFBPagePopupParam.simpleConfirmAction = null;
				likeFBPagePopupParam.simpleDismissAction = null;
				showPopup(likeFBPagePopupParam);
			}
		}

		/// <summary>
		/// Shown once: the tutorial flag is cleared before the popup is queued.
		/// </summary>
		public void ShowHappyDancePopup()
        {
            if (GameSave.IsHappyDanceTutorial)
            {
                GameSave.IsHappyDanceTutorial = false;
                PopupParams param = new PopupParams(GetPopupPrefab(PopupPrefab.HappyDancePopup));
                AddPopupToQueueAndShow(param);
            }
        }

		/// <summary>
		/// The callback becomes the dismiss action, so it runs when the popup closes. The
		/// description is two localized paragraphs with a blank line between them, and queue picks
		/// queued or immediate display.
		/// </summary>
		public void ShowMusicLibraryPermissionPopup(MethodVoid callback, bool queue)
		{
			PopupParams musicLibraryPermissionPopup = new PopupParams(GetPopupPrefab(PopupPrefab.SimplePopup));
			musicLibraryPermissionPopup.description = string.Format("{0}\n\n{1}", Localization.Get("txt_explain_permission"), Localization.Get("txt_grant_permission_long"));
			musicLibraryPermissionPopup.title = "txt_notice";
			musicLibraryPermissionPopup.dismissText = "txt_ok";
			musicLibraryPermissionPopup.simpleDismissAction = callback;
            if (queue)
                AddPopupToQueueAndShow(musicLibraryPermissionPopup);
            else showPopup(musicLibraryPermissionPopup);
		}

		/// <summary>
		/// The message goes through Localization.Get here, while the title stays a key, as in the
		/// other templates.
		/// </summary>
		public void ShowNotice(string message)
        {
            PopupParams param = new PopupParams(GetPopupPrefab(PopupPrefab.SimplePopup));
            param.title = "txt_notice";
            param.description = Localization.Get(message);
            showPopup(param);
        }
    }
}
