/*
 * Shows a title and message from the popup parameters and wires the confirm button to the given
 * action.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudInformationPopup : CalviNor.SimplePopup 
{
	[SerializeField]
	private Text contentTitle;
	[SerializeField]
	private Text content;

	[SerializeField]
	private Button confirmButton;
	[SerializeField]
	private Button cancelButton;

	public override void Init (CalviNor.PopupParams parameters)
	{
		base.Init (parameters);

		contentTitle.text = parameters.contentTitle;
		content.text = parameters.content;

		// Clearing first keeps a reused popup from also running earlier actions.
		confirmButton.onClick.RemoveAllListeners ();
		confirmButton.onClick.AddListener (() => {
			// With no action the button does nothing and the popup stays open.
			if(parameters.simpleConfirmAction != null)
			{
				parameters.simpleConfirmAction();
				CloseThisPopup();
			}	
		});
	}
}
