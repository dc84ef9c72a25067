// Stand-in for the Unity engine's IPointerExitHandler: a component that receives OnPointerExit from the event system.
namespace UnityEngine.EventSystems
{
	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}
