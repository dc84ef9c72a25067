// Stand-in for the Unity engine's UIBehaviour: the base of the UI components; IsActive tells whether the component
// is enabled on an object that is active in the hierarchy.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}
}
