/*
 * The step contract TutorialManager relies on: it reads KEY_PREFAB_NAME from each entry, then
 * calls SetData followed by Show.
 */
using SimpleJSON;
using UnityEngine;

namespace CalviNor {
	public abstract class TutorialEntry : MonoBehaviour {

        public static string KEY_PREFAB_NAME = "prefabName";
        
        public abstract void SetData(JSONNode data);
		
		public abstract void Show();
		
		public abstract void Hide();

        public abstract void HandleShowAnimation();

        public abstract void HandleHideAnimation();

		public abstract void ButtonOnClick();
	}
}
