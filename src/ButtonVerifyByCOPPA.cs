using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button with COPPA collaboration
/// Button will be disable if user is younger than a certain age, and
/// If current region is belong to COPPA region list
/// </summary>
[RequireComponent(typeof(Button))]
public class ButtonVerifyByCOPPA : MonoBehaviour 
{
	[SerializeField]
	protected Button targetButton;
	[SerializeField]
	protected bool isDeactive;
	[SerializeField]
	protected bool includedImageSetter;

	/// <summary>
	/// The button is only disabled when both the age check fails and the region requires it; either
	/// condition alone leaves it usable.
	/// </summary>
	private void Start()
	{
		if (!PluginWrapper.Instance.IsValidAge && PluginWrapper.Instance.IsCOPPARequired) 
		{
			targetButton.interactable = false;
			if (includedImageSetter) {
				ImageSetter imageSetter = gameObject.GetComponent<ImageSetter> ();
				if (imageSetter != null) {
					imageSetter.SetStatus (ButtonStatus.Deactive);
				}
			}

			// Hides the whole object instead of just greying it out when isDeactive is set.
			if (isDeactive) {
				gameObject.SetActive (false);
			}
		}
	}
}
