/*
 * Uses the same confirm and dismiss flow as ConfirmPopup. It adds a static IsShowing flag that is
 * true from Init until PopupDidHide. It also moves the confirm button down by half of
 * heightExtension each time the button is set up.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class CrossPromotionPopup : ReusablePopup {

	/// <summary>
	/// Static, so it reports whether any instance of this popup is between Init and PopupDidHide.
	/// </summary>
	public static bool IsShowing;

	[SerializeField]
	protected RectTransform ConfirmButtonDetectArea; 
	[SerializeField]
	protected RectTransform ConfirmButton;
	[SerializeField]
	protected Text confirmText;

	protected MethodVoid simpleConfirmAction;
	protected MethodInt intConfirmAction;
	protected UnityEngine.Events.UnityAction confirmAction;
	protected int intConfirmParam = -1;

	private Vector3 defaultConfirmButtonPosition;

	protected override void Awake ()
	{
		base.Awake ();
		confirmAction = new UnityEngine.Events.UnityAction(ClickConfirmButton);

		// Captures the scene position once, before any shift is applied.
		defaultConfirmButtonPosition = ConfirmButton.localPosition;
	}

	public override void Init(PopupParams parameters)
	{
		IsShowing = true;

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


		// Restoring the captured position before SetConfirmButton stops the downward shift from
		// adding up across reuses; example: with heightExtension 40, each Init places the button
		// 20 units below its default rather than 20 more each time.
		ConfirmButton.localPosition = defaultConfirmButtonPosition;

		SetConfirmButton ();
	}

	public void ClickConfirmButton()
	{
		if (simpleConfirmAction != null)
			simpleConfirmAction ();
		if (intConfirmAction != null)
			intConfirmAction (intConfirmParam);
		
		removeSimpleDismissAction ();
		CloseThisPopup ();
	}

	protected void SetConfirmButton()
	{
		ConfirmButtonDetectArea.GetComponent<Button> ().onClick.RemoveAllListeners ();
		ConfirmButtonDetectArea.GetComponent<Button> ().onClick.AddListener (confirmAction);

		ConfirmButton.localPosition += new Vector3(0, - heightExtension / 2f, 0);
	}

	public override void PopupDidHide()
	{
		base.PopupDidHide ();
		IsShowing = false;
	}
}
