// Stand-in for the Unity engine's Selectable: the base of interactive widgets, with its interactable flag, the
// graphic it tints (until one is set, the Graphic on its own object, as the editor assigns it when the widget is
// added) and the pointer callbacks (which change nothing here, there being no transitions).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public bool interactable { get; set; } = true;

		Graphic m_TargetGraphic;

		public Graphic targetGraphic
		{
			get
			{
				if (m_TargetGraphic == null)
					m_TargetGraphic = GetComponent<Graphic>();
				return m_TargetGraphic;
			}
			set { m_TargetGraphic = value; }
		}

		public Image image
		{
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}

		public virtual void OnPointerDown(PointerEventData eventData) { }

		public virtual void OnPointerUp(PointerEventData eventData) { }

		public virtual void OnPointerEnter(PointerEventData eventData) { }

		public virtual void OnPointerExit(PointerEventData eventData) { }
	}
}
