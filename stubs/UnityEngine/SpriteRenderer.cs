// Stand-in for the Unity engine's SpriteRenderer: the sprite it shows (serialized, so a new one gets a blank sprite
// as an unassigned field loads) and its tint.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		[SerializeField]
		Sprite m_Sprite;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Color color { get; set; } = Color.white;
	}
}
