/*
 * A tutorial step driven by one JSON node. Show tells TutorialManager, clears the last button
 * hookup and sets the blocking Image, then after KEY_DELAY seconds it toggles listed objects,
 * finds or clones a target button, highlights it and starts the show animation. Without a show
 * animation the step completes at once: with a target button it waits for a click, otherwise it
 * hides unless autoHide is false. A click plays an optional sound and hands off to the manager,
 * which calls Hide; the hide path ends in tutorialDidHide, which lets the manager move on.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalviNor {
	public class SimpleTutorialEntry : TutorialEntry {
		
		protected JSONNode tutorialData;
        protected GameObject targetButtonObj;
        protected Button targetButton;
        [SerializeField]
        protected Animator tutorialAnimator;
        [SerializeField]
        protected Text generalText;
        [SerializeField]
        protected HighlightWithArrow highlightButton;
        // Key to get data

        public static string KEY_SHOW_ANIMATION_TYPE = "showAnimationType";
        public static string KEY_SHOW_ANIMATION_NAME = "showAnimationName";
        public static string KEY_HIDE_ANIMATION_TYPE = "hideAnimationType";
        public static string KEY_HIDE_ANIMATION_NAME = "hideAnimationName";
        public static string KEY_AUTO_HIDE = "autoHide";
        public static string KEY_DIALOG_TXT = "dialogText";

        public static string KEY_PREFAB_BUTTON_NAME = "prefabButtonName";
        public static string KEY_SCENE_BUTTON_NAME = "sceneButtonName";
        public static string KEY_CLICK_SOUND = "clickSound";
        public static string KEY_HIGHLIGHT_BUTTON = "highlightButton";
        public static string KEY_HIGHLIGHT_BUTTON_SIZE_OFFSET = "highlightSizeOffset";
        public static string KEY_HIGHLIGHT_BUTTON_CENTER_OFFSET = "highlightCenterOffset";

        public static string KEY_ENABLE_GAMEOBJECTS = "enableGameObjects";
        public static string KEY_DISABLE_GAMEOBJECTS = "disableGameObjects";
        public static string KEY_DELAY = "delay";
        public static string KEY_ENABLE_BLOCK = "enableBlock";
        



        public override void SetData(JSONNode data){
			tutorialData = data;
		}

        public override void Show(){
             TutorialManager.Instance.TutorialWillShow(this);
            ResetPrefab();
            
            SetBlock();
            // The entry becomes visible with its block set before the delayed part runs, so input
            // is held off during the delay.
            gameObject.SetActive(true);
           
            float delay = tutorialData[KEY_DELAY].AsFloat;
            // Invoke looks the method up by name, so the string must stay equal to the method's
            // name.
            Invoke("showDelayed",delay);
            
        }
        protected virtual void SetBlock() {
            Image blockImage = GetComponent<Image>();
            if (blockImage != null) {
                // A missing enableBlock key counts as true; only an explicit value can turn the
                // blocking Image off.
                if (tutorialData[KEY_ENABLE_BLOCK] == null) {
                    blockImage.enabled = true;
                } else {
                    blockImage.enabled = tutorialData[KEY_ENABLE_BLOCK].AsBool;
                }
            }
        }
        protected virtual void showDelayed() {
            // The enable list runs before the disable list, so an object named in both ends up
            // disabled.
            SetTargetGameObjects(true);
            SetTargetGameObjects(false);
            // The target must be found first, because HighlightTargetButton reads targetButton and
            // targetButtonObj.
            SetTargetButton();
            HighlightTargetButton();
            HandleShowAnimation();
        }

        public override void HandleShowAnimation(){
			string animationType = (string) tutorialData[KEY_SHOW_ANIMATION_TYPE];
			if(animationType!=null){
				// Only "CrossFade" is handled, and on that path tutorialDidShow is not called
				// here; any other non-null type does nothing.
				if(animationType == "CrossFade") {
					string animationName = (string) tutorialData[KEY_SHOW_ANIMATION_NAME];
					// A transition time of 0 jumps straight to the named state.
					tutorialAnimator.CrossFade(animationName,0);
				}
			}else{
				tutorialDidShow();
			}
		}

        protected virtual void tutorialDidShow(){
			TutorialManager.Instance.TutorialDidShow(this);
			
            // With a target button the step stays open until ButtonOnClick; without one, an empty
            // or missing autoHide means hide now and only false keeps the step shown.
            if(targetButtonObj){
                targetButtonObj.SetActive(true);
            }
            else
            {
                if (string.IsNullOrEmpty((string)tutorialData[KEY_AUTO_HIDE]) || tutorialData[KEY_AUTO_HIDE].AsBool) {
                    Hide();
                }
            }
            
        }

        public override void Hide(){
            TutorialManager.Instance.TutorialWillHide(this); 
			HandleHideAnimation();
		}

        public override void HandleHideAnimation() {
            string animationType = (string)tutorialData[KEY_HIDE_ANIMATION_TYPE];
            if (animationType != null) {
                if (animationType == "CrossFade") {
                    string animationName = (string)tutorialData[KEY_HIDE_ANIMATION_NAME];
                    tutorialAnimator.CrossFade(animationName, 0);
                }
            } else {
                tutorialDidHide();
            }
        }

        protected virtual void tutorialDidHide(){
			TutorialManager.Instance.TutorialDidHide(this);
		}

        public override void ButtonOnClick(){
			
			string sound = (string) tutorialData[KEY_CLICK_SOUND];
			if(sound!=null){
                SoundManager.Instance.Play(sound, false);
			}
            // This runs only through the listener added in SetTargetButton; hiding the object
            // stops a second click on it.
            targetButtonObj.SetActive(false);
			TutorialManager.Instance.TutorialButtonOnClick(this);
		}

        public virtual void ResetPrefab() {

            if (targetButton) {
                // The old listener is removed so a button reused by the next entry does not call
                // ButtonOnClick twice.
                targetButton.onClick.RemoveListener(ButtonOnClick);
            }

            targetButton = null;
            targetButtonObj = null;

            if (highlightButton) {
                // Disabling HighlightWithArrow runs its OnDisable, which hides the frame and the
                // arrow.
                highlightButton.enabled = false;
            }
        }

        public virtual void SetTargetButton() {
			Transform button = null;
			string buttonName = (string) tutorialData[KEY_PREFAB_BUTTON_NAME];
			if(buttonName!=null){
				// The prefab's own hierarchy is searched first; the scene lookup runs only when no
				// prefab button was found.
				button = transform.FindRecursively(buttonName);
				if(button !=null){
						targetButton = button.GetComponent<Button>();
						targetButtonObj = targetButton.gameObject;
				}
			}
			if(button==null){
				buttonName = (string) tutorialData[KEY_SCENE_BUTTON_NAME];
				GameObject sceneObj = GameObject.Find(buttonName);
				if(sceneObj!=null){
					// The scene object is cloned at its world position and parented to this entry,
					// so the copy shows as part of the tutorial and the original is left
					// untouched.
					GameObject objectClone = Instantiate(sceneObj,sceneObj.transform.position,sceneObj.transform.rotation);
					GUIAnim guiAnimation = objectClone.GetComponent<GUIAnim>();
					if(guiAnimation!=null){
						// The copy's GUIAnim is turned off so it does not run its own animation.
						guiAnimation.enabled = false;
					}
					objectClone.transform.SetParentAndKeepScale(transform);
					targetButtonObj = objectClone;
					// GetComponentInChildren also checks the clone's root, so the Button may sit
					// on the clone itself or below it.
					targetButton = objectClone.GetComponentInChildren<Button>();
				}
			}
			if(targetButton!=null){
				targetButton.onClick.AddListener(ButtonOnClick);
			}
		} 

		public virtual void SetTargetGameObjects(bool enable){
            JSONArray activeList = tutorialData[enable ? KEY_ENABLE_GAMEOBJECTS : KEY_DISABLE_GAMEOBJECTS].AsArray;
			if(activeList !=null){
				foreach (JSONData objName in activeList){
					// The canvas is searched first, then the game content; the first match wins
					// and names found in neither are skipped.
					Transform obj = TutorialManager.Instance.TargetCanvasTransform.FindRecursively(objName.Value);
					if(obj==null){
						obj = TutorialManager.Instance.TargetGameContentTransform.FindRecursively(objName.Value);
					}
					if(obj!=null){
						obj.gameObject.SetActive(enable);
					}
				}
			}
		}

		public virtual void HighlightTargetButton(){
			// A highlight needs a found button, highlightButton true in the data, and the button
			// active in the hierarchy.
			if (targetButton == null || !tutorialData[KEY_HIGHLIGHT_BUTTON].AsBool || !targetButton.IsActive()) {
				return;
			}
            highlightButton = gameObject.GetComponent<HighlightWithArrow>();
            highlightButton.TargetGameObject = targetButtonObj;
            if (tutorialData[KEY_HIGHLIGHT_BUTTON_CENTER_OFFSET] != null) {
                // Offsets are parsed from strings; missing keys reset to zero so values from an
                // earlier step do not carry over.
                highlightButton.HighlightCenterOffset = tutorialData[KEY_HIGHLIGHT_BUTTON_CENTER_OFFSET].Value.ToVector2();
            } else {
                highlightButton.HighlightCenterOffset = Vector2.zero;
            }
            if (tutorialData[KEY_HIGHLIGHT_BUTTON_SIZE_OFFSET] != null) {
                highlightButton.HighlightSizeOffset = tutorialData[KEY_HIGHLIGHT_BUTTON_SIZE_OFFSET].Value.ToVector2();
            } else {
                highlightButton.HighlightSizeOffset = Vector2.zero;
            }
            
            // Enabling runs HighlightWithArrow.OnEnable, which lays out from TargetGameObject and
            // the offsets, so those must be set first.
            highlightButton.enabled = true;
        }

		public virtual void ChangeGeneralText(){
			// dialogText holds a Localization key, not the displayed text.
			string textId = (string) tutorialData[KEY_DIALOG_TXT];
			if(textId!=null){
                generalText.text = Localization.Get(textId);
			}
		}
	}
}
