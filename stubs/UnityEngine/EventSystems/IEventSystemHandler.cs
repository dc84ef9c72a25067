// Stand-in for the Unity engine's IEventSystemHandler: the marker base of the event-system handler interfaces.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}
}
