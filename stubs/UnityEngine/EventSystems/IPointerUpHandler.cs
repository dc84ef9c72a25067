// Stand-in for the Unity engine's IPointerUpHandler: a component that receives OnPointerUp from the event system.
namespace UnityEngine.EventSystems
{
	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
