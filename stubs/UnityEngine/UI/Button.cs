// Stand-in for the Unity engine's UI Button: a click on an active, interactable button invokes onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	// A button made in the editor carries the Image it shows (its target graphic), so a blank one does too.
	[RequireComponent(typeof(Image))]
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField]
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable)
				m_OnClick.Invoke();
		}
	}
}
