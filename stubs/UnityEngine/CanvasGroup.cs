// Stand-in for the Unity engine's CanvasGroup: the alpha of a UI subtree.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}
}
