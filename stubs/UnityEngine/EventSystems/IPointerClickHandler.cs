// Stand-in for the Unity engine's IPointerClickHandler: a component that receives OnPointerClick from the event system.
namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
