// Stand-in for the Unity engine's Collider: the base of the physics shapes, which can be switched off.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
}
