/*
 * Popup parameters that also carry the Song a preview popup opens for.
 */
using UnityEngine;
using DalriTra;
using CalviNor;


public class ItunesPreviewPopupParams : PopupParams {
    public Song song;
	public ItunesPreviewPopupParams(GameObject prefab) : base(prefab) {	}
	public ItunesPreviewPopupParams(PopupManager.PopupPrefab popupType) : base(popupType) { }
}
