// Stand-in for the Unity engine's IBeginDragHandler: a component that receives OnBeginDrag from the event system.
namespace UnityEngine.EventSystems
{
	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}
}
