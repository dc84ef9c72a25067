// Stand-in for the Unity engine's UI Toggle: an on/off switch; a change invokes onValueChanged, and in a
// ToggleGroup turning one on turns the others off. A click on an active, interactable toggle flips it.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField]
		bool m_IsOn;
		ToggleGroup m_Group;

		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				if (m_Group != null && IsActive() && (m_IsOn || !m_Group.AnyTogglesOn()))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null)
					m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null)
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn && IsActive())
						m_Group.NotifyToggleOn(this);
				}
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable)
				isOn = !isOn;
		}
	}
}
