// Stand-in for the Unity engine's PointerEventData: the pointer positions handed to pointer and drag handlers
// (made directly, there being no EventSystem).
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public PointerEventData() { }

		public Vector2 delta { get; set; }

		public Vector2 pressPosition { get; set; }
	}
}
