// Stand-in for the Unity engine's Canvas: the root of a UI, with its camera and pixels-per-unit; there is no layout
// pass here, so ForceUpdateCanvases has nothing to do.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }

		public float referencePixelsPerUnit { get; set; } = 100f;

		public static void ForceUpdateCanvases() { }
	}
}
