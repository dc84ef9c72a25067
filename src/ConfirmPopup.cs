/*
 * A reusable popup with a confirm button and a dismiss button. Init sets both labels from the
 * given keys, falling back to txt_confirm and txt_cancel. It also stores the confirm callbacks and
 * rebinds the click area. Clicking confirm runs the callbacks, removes the dismiss action and
 * closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class ConfirmPopup : ReusablePopup {
	[SerializeField]
	protected RectTransform ConfirmButtonDetectArea; 
	[SerializeField]
	protected RectTransform ConfirmButton;
	[SerializeField]
	protected Text confirmText;

	protected MethodVoid simpleConfirmAction;
	protected MethodInt intConfirmAction;
	protected UnityEngine.Events.UnityAction confirmAction;
	/// <summary>
	/// Passed to intConfirmAction; it stays -1 until Init copies the value from the parameters.
	/// </summary>
	protected int intConfirmParam = -1;

	private Vector3 defaultConfirmButtonPosition;

	protected override void Awake ()
	{
		base.Awake ();
		// Built once and reused, so SetConfirmButton adds the same delegate on every Init.
		confirmAction = new UnityEngine.Events.UnityAction(ClickConfirmButton);
	}

	public override void Init(PopupParams parameters)
	{
		base.Init (parameters);

		if (parameters.confirmText != null)
			Localization.SetText (parameters.confirmText, ref confirmText);
		else
			Localization.SetText ("txt_confirm", ref confirmText);

		if (parameters.dismissText != null)
			Localization.SetText (parameters.dismissText, ref dismissText);
		else
			Localization.SetText ("txt_cancel", ref dismissText);

		simpleConfirmAction = parameters.simpleConfirmAction;
		intConfirmAction = parameters.intConfirmAction;
		intConfirmParam = parameters.intConfirmActionParam;

		SetConfirmButton ();
	}

	public void ClickConfirmButton()
	{
		// Either callback, both or neither may be set; the parameterless one runs first.
		if (simpleConfirmAction != null)
			simpleConfirmAction ();
		if (intConfirmAction != null)
			intConfirmAction (intConfirmParam);

		removeSimpleDismissAction ();
		CloseThisPopup ();
	}

	protected void SetConfirmButton()
	{
		// Listeners are cleared first because the popup is reused; without this, each Init would
		// add another confirm handler and one click would run the callbacks several times.
		ConfirmButtonDetectArea.GetComponent<Button> ().onClick.RemoveAllListeners ();
		ConfirmButtonDetectArea.GetComponent<Button> ().onClick.AddListener (confirmAction);
	}
}
