/*
 * Base popup that is both a queue entry and a closable panel. QueueStart activates it and runs
 * Init with the stored PopupParams. Closing plays the hide sound, runs the dismiss action, hides
 * the popup with or without animation, and sets status to Completed. Init registers a back handler
 * with BackController and keeps its index, which closing removes. OnDisable also sets Completed,
 * so deactivation by any means ends its queue turn.
 */
using UnityEngine;

namespace CalviNor
{
	public class SimplePopup: QueueObject
	{
        protected GeneralPopupAnimation popupAnimation;
        /// <summary>
        /// Non-null default, so QueueStart's null check passes even for a popup never given
        /// parameters; PopupManager overwrites it before showing.
        /// </summary>
        public PopupParams popupparams = new PopupParams((GameObject)null);
        public MethodVoid simpleDismissAction = null;
        public bool enableDismissAnimation = true;

        protected int backControllerIndex = -1;

		protected virtual void Awake()
		{
            popupAnimation = gameObject.GetComponent<GeneralPopupAnimation>();
		}

        public void removeSimpleDismissAction()
        {
            simpleDismissAction = null;
        }

		public override void QueueStart()
		{
            status = QueueStatus.Executing;
			SoundManager.Instance.Play("popup_Show", false);
            gameObject.SetActive(true);
            transform.SetAsLastSibling();

            // Without saved parameters the popup cannot build itself, so it marks itself completed
            // at once.
            if (popupparams != null)
            {
                Init(popupparams);
                PopupManager.Instance.activePopup = this;
            }
            else
            {
                Debug.Log("Error: parameter is not saved, popup cannot be shown in queue!");
                QueueCompleted();
            }

			Debug.Log("Popup start queue");
		}

		public override void QueueCompleted()
		{
            status = QueueStatus.Completed;
			Debug.Log("Popup complete queue");
		}

		/// <summary>
		/// The dismiss action runs before hiding starts, so it fires on every close path, including
		/// the back action.
		/// </summary>
		public virtual void CloseThisPopup()
		{
			SoundManager.Instance.Play("popup_Hide", false);
			Debug.Log("Closing this popup");
			if (simpleDismissAction != null)
				simpleDismissAction.Invoke();

            if (popupAnimation != null)
            {
                if(enableDismissAnimation)
                    popupAnimation.Close(PopupDidHide);
                else
                {
                    gameObject.SetActive(false);
                    QueueCompleted();
                }
            }
            else 
            {
                gameObject.SetActive(false);
                QueueCompleted();
            }

            BackController.Remove(backControllerIndex);
		}

        protected virtual void OnDisable()
        {
            QueueCompleted();
        }

		public virtual void Init(PopupParams parameters)
		{
            if (popupAnimation != null)
                popupAnimation.Open(PopupDidShow);

			// Reads the stored popupparams, not the argument; the two are the same object when
			// called from PopupManager or QueueStart. When back is not allowed, a handler that
			// only logs is registered instead.
			if (popupparams.allowBackAction)
				backControllerIndex = BackController.AddWithHash(CloseThisPopup);
			else
				backControllerIndex = BackController.AddWithHash(() => { Debug.Log("Cannot be back! Must take action."); });

            enableDismissAnimation = parameters.enableDismissAnimation;
			simpleDismissAction = parameters.simpleDismissAction;

            if (parameters.hierarchyOrder != -1)
            {
                transform.SetSiblingIndex(parameters.hierarchyOrder);
            }
		}

		public virtual void PopupDidShow()
		{
		}

		/// <summary>
		/// Passed to the close animation as its callback, so it runs once the scale-down ends.
		/// </summary>
		public virtual void PopupDidHide()
		{
            if (popupparams.showDismissButton)
                BackController.Remove(backControllerIndex);
			gameObject.SetActive(false);
            QueueCompleted();
		}
	}
}
