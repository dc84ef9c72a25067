/*
 * Carries what a popup needs to build itself: its prefab, text keys, icon, actions and layout
 * overrides. A value of -1 in the numeric fields means unset and leaves the prefab's own value in
 * place.
 */
using CalviNor;
using UnityEngine;

namespace CalviNor
{
	public class PopupParams
	{
		public int descriptionHeight = -1;
        public int intConfirmActionParam = -1;
        public float height = -1;
		public bool showDismissButton = true;
        public bool enableDismissAnimation = true;
        public int hierarchyOrder = -1;

        public bool allowBackAction = true;

		public GameObject prefab;

		public string title;
		public string description;
		public string dismissText;
		public string confirmText;
		public Sprite icon;

		public MethodVoid simpleDismissAction;
		public MethodVoid simpleConfirmAction;
		public MethodInt intConfirmAction;

        public string contentTitle;
        public string content;

        public object data;

		public PopupParams(GameObject prefab)
		{
			this.prefab = prefab;
		}

        public PopupParams(PopupManager.PopupPrefab popupType)
        {
            prefab = PopupManager.GetPopupPrefab(popupType);
        }

		/// <summary>
		/// Hidden so instances come from the two public constructors; SimplePopup's default passes
		/// a null prefab to the GameObject one.
		/// </summary>
		private PopupParams() {}
	}
}
