// Stand-in for the Unity engine's IDragHandler: a component that receives OnDrag from the event system.
namespace UnityEngine.EventSystems
{
	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}
