// Stand-in for the Unity engine's IEndDragHandler: a component that receives OnEndDrag from the event system.
namespace UnityEngine.EventSystems
{
	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}
