/*
 * Fills a pooled popup prefab from PopupParams each time it is shown. It sets the title, the
 * dismiss label (falling back to txt_close), and either an icon with text beneath it or the plain
 * description area. It also sets the description height and the dismiss button's click handler.
 * Awake records the description area's prefab height so each Init sizes from the same base.
 * Subclasses can change what the dismiss button does by replacing dismissAction or overriding
 * SetDismissButton.
 */
using CalviNor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalviNor
{
    public class ReusablePopup : SimplePopup
    {
        /// <summary>
        /// Extra height over the prefab's description height. It is 0 when the params leave height
        /// unset.
        /// </summary>
        protected float heightExtension = -1;

        [SerializeField] protected RectTransform DismissButton;
        [SerializeField] protected RectTransform DismissButtonDetectArea;
        [SerializeField] protected Text dismissText;
        [SerializeField] protected Text titleText;
        [SerializeField] protected RectTransform ImageTransform;
        [SerializeField] protected RectTransform DescriptionTransform;
        [SerializeField] protected RectTransform DescriptionUnderImageTransform;
        [SerializeField] protected Text descriptionText;
        [SerializeField] protected Text descriptionUnderImageText;

        private Vector3 defaultDismissButtonPosition;
        private float defaultDescriptionHeight;
        protected float imgHeight;

        /// <summary>
        /// Bound to CloseThisPopup in Awake and attached by SetDismissButton, so a subclass that
        /// replaces it before Init changes the button's effect.
        /// </summary>
        protected UnityAction dismissAction;

        protected override void Awake()
        {
            base.Awake();

            dismissAction = CloseThisPopup;

            // The prefab's height, so each Init of the reused popup sizes from it.
            defaultDescriptionHeight = DescriptionTransform.GetHeight();
        }

        public override void Init(PopupParams parameters)
        {
            base.Init(parameters);

            Localization.SetText(parameters.title, ref titleText);

            if (parameters.dismissText != null)
                Localization.SetText(parameters.dismissText, ref dismissText);
            else Localization.SetText("txt_close", ref dismissText);

            if (parameters.icon != null)
            {
                ImageTransform.gameObject.SetActive(true);
                ImageTransform.GetComponent<Image>().sprite = parameters.icon;
                DescriptionTransform.gameObject.SetActive(false);
                DescriptionUnderImageTransform.gameObject.SetActive(true);
            }
            else
            {
                ImageTransform.gameObject.SetActive(false);
                DescriptionUnderImageTransform.gameObject.SetActive(false);
                DescriptionTransform.gameObject.SetActive(true);
            }

            // Set anew on each Init: height 40 gives 40 extra, an unset height none.
            heightExtension = parameters.height != -1 ? parameters.height : 0;

            // With no descriptionHeight, the prefab's height grows by heightExtension: 200 stays
            // 200 when height is unset.
            if (parameters.descriptionHeight == -1)
                DescriptionTransform.SetHeight(defaultDescriptionHeight + heightExtension);
            else
                DescriptionTransform.SetHeight(parameters.descriptionHeight);

            // The description goes to whichever text area the icon check left active.
            if (DescriptionTransform.gameObject.activeSelf)
            {
                Localization.SetText(parameters.description, ref descriptionText);
            }
            else if (DescriptionUnderImageTransform.gameObject.activeSelf)
            {
                Localization.SetText(parameters.description, ref descriptionUnderImageText);
            }

            if (parameters.showDismissButton)
            {
                DismissButton.gameObject.SetActive(true);
                SetDismissButton();
            }
            else
                DismissButton.gameObject.SetActive(false);
        }

        protected virtual void SetDismissButton()
        {
            // Listeners are cleared first because the popup is reused. Without this, each show
            // would add another CloseThisPopup call to the same button.
            DismissButtonDetectArea.GetComponent<Button>().onClick.RemoveAllListeners();
            DismissButtonDetectArea.GetComponent<Button>().onClick.AddListener(dismissAction);
        }
    }
}
