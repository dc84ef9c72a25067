/*
 * Popup that asks the PlayFab helper to refresh its data every time it is initialized, after the
 * base setup.
 */
using UnityEngine;

public class SocialRankingPopup : CalviNor.SimplePopup {

	public override void Init (CalviNor.PopupParams parameters)
	{
		base.Init (parameters);
		CalviNor.Singleton<PlayFabHelper>.Instance.UpdatePlayFabData();
	}
}
