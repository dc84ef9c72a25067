// Stand-in for the Unity engine's BoxCollider: a box-shaped collider (present, nothing to collide with here).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
	}
}
