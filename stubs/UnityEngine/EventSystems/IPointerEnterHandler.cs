// Stand-in for the Unity engine's IPointerEnterHandler: a component that receives OnPointerEnter from the event system.
namespace UnityEngine.EventSystems
{
	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}
}
