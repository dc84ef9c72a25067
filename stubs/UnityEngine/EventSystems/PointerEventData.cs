// Stand-in for the Unity engine's PointerEventData: the pointer positions and button handed to pointer and drag
// handlers (made directly, there being no EventSystem; a touch is the left button).
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public enum InputButton { Left, Right, Middle }

		public PointerEventData() { }

		public Vector2 delta { get; set; }

		public Vector2 pressPosition { get; set; }

		public InputButton button { get; set; }
	}
}
