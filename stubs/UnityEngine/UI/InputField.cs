// Stand-in for the Unity engine's UI InputField: its text; setting a different text invokes onValueChanged
// (there is no keyboard here, so editing never ends on its own and onEndEdit runs only when invoked).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField]
		string m_Text = "";

		public SubmitEvent onEndEdit = new SubmitEvent();

		public OnChangeEvent onValueChanged = new OnChangeEvent();

		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? "";
				if (m_Text == value)
					return;
				m_Text = value;
				onValueChanged.Invoke(m_Text);
			}
		}
	}
}
