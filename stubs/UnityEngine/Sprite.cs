// Stand-in for the Unity engine's Sprite: a region of a texture.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite() { }

		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			return sprite;
		}
	}
}
