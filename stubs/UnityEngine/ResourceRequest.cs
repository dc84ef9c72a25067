// Stand-in for the Unity engine's ResourceRequest: the answer of Resources.LoadAsync (done at once).
namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal Object loaded;

		public Object asset { get { return loaded; } }
	}
}
