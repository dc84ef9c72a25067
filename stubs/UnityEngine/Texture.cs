// Stand-in for the Unity engine's Texture: the base of image assets, with its size.
namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture() { }

		public virtual int width { get; set; }

		public virtual int height { get; set; }
	}
}
