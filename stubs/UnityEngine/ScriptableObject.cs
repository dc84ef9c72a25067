// Stand-in for the Unity engine's ScriptableObject: the base of data assets (a blank one fills an unassigned field).
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
