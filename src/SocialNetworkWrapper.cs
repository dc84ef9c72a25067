using System;
using UnityEngine;

/// <summary>
/// Holds the moment prepared for sharing until the player picks a platform in the sharing popup:
/// Facebook goes through FacebookController (screenshot) or PluginWrapper's share link (text),
/// Twitter through a tweet link in the browser.
/// </summary>
public class SocialNetworkWrapper : MonoBehaviour {

	const string twitterShareUrl = "https://twitter.com/intent/tweet?text=";

	public static SocialNetworkWrapper Instance;

	protected string shareText = string.Empty;
	protected bool isScreenShot;

	/// <summary>
	/// Set when a moment is prepared; the sharing popup clears it when it closes.
	/// </summary>
	public bool ReadyToShare { get; set; }

	public string PopupDiscription { get; protected set; }

	void Awake() {
		Instance = this;
	}

	public void PrepareTextForSharing(string shareText, string popupText) {
		Prepare(shareText, popupText, false);
	}

	public void PrepareScreenShotForSharing(string text, string popupText) {
		Prepare(text, popupText, true);
	}

	protected void Prepare(string text, string popupText, bool screenShot) {
		shareText = text;
		PopupDiscription = popupText;
		isScreenShot = screenShot;
		ReadyToShare = true;
	}

	public void OnClickFacebookShare() {
		if (isScreenShot) {
			FacebookController.Instance.PublishScreenshot();
		} else {
			PluginWrapper.Instance.ShareLink();
		}
	}

	public void OnClickTwitterShare() {
		Application.OpenURL(twitterShareUrl + Uri.EscapeDataString(shareText));
	}

	public void RedirectPlayerToFacebookPage() {
		PluginWrapper.Instance.ShowFacebookPage();
	}
}
