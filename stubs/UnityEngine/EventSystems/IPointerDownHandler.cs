// Stand-in for the Unity engine's IPointerDownHandler: a component that receives OnPointerDown from the event system.
namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}
