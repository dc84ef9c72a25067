/*
 * Base popup with empty show and close hooks for subclasses to override.
 */
using UnityEngine;
using CalviNor;
using UnityEngine.UI;

public class GeneralPopup : MonoBehaviour
{
	
	public virtual void OnPopupShow()
	{
	}
	public virtual void OnPopupClosed()
	{
	}
}
