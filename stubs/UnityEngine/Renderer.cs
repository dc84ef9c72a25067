// Stand-in for the Unity engine's Renderer: its material (a blank one until set) and its sorting layer and order.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material currentMaterial;

		public Material material
		{
			get { return currentMaterial ?? (currentMaterial = new Material()); }
			set { currentMaterial = value; }
		}

		public int sortingOrder { get; set; }

		public string sortingLayerName { get; set; } = "Default";
	}
}
