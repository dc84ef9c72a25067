using UnityEngine;
using UnityEngine.UI;
using CalviNor;
using System;

/// <summary>
/// Popup with a description, an icon and one dismiss button whose action can be replaced.
/// </summary>
public class LuckyDrawResultPopup : SimplePopup {

	protected string Description;
	[SerializeField]
	protected string DismissText;
	string DefaultDismissText;
	public RectTransform DescriptionTransform;
	public RectTransform DismissButtonText;
	public RectTransform DismissButtonDetectArea;
    public RectTransform ImageTransform;

    /// <summary>
    /// 
    /// Dismiss Action is the Action executed when Dismiss button is pressed, default is to Close
    /// 
    /// For override this Dismiss Action, pass this function into Init() function. 
    /// 
    /// Another way is to directly call setDismissButton() function in Init()
    /// 
    /// </summary>
    protected UnityEngine.Events.UnityAction dismissAction;

    protected override void Awake (){
        base.Awake();
        // Saves the serialized dismiss text so that Init can go back to it when the params give no
        // text.
        DefaultDismissText = DismissText;
        // Subclasses that override Awake must assign dismissAction after base.Awake, or this line
        // overwrites it.
        dismissAction = CloseThisPopup;
    }

	public override void Init(PopupParams parameters) {
        // Set the description etc directly to the coresponding static element
        //
        // To expand this popup, add dynamic component at the same level as this object and point them to corresponding transform

		Description = parameters.description;
		if (parameters.dismissText != null) {
			DismissText = parameters.dismissText;
		} else {
			DismissText = DefaultDismissText;
		}

        ImageTransform.GetComponent<Image>().sprite = parameters.icon;

		setDescription (Description);
		setDismissButton ();
		// The base Init is called last, after the fields have been filled in.
		base.Init (parameters);
	}

	protected void setDescription(string desc){
		DescriptionTransform.GetComponent<Text> ().text = desc;
	}

	protected virtual void setDismissButton(){
		Debug.Log ("set dismiss button for casino popup");
		// Clears old listeners so a reused popup does not run its action twice.
		DismissButtonDetectArea.GetComponent<Button> ().onClick.RemoveAllListeners ();
		DismissButtonDetectArea.GetComponent<Button> ().onClick.AddListener (dismissAction);
		DismissButtonText.GetComponent<Text> ().text = DismissText;
	}

}
