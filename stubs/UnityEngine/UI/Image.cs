// Stand-in for the Unity engine's UI Image: the sprite it shows (serialized, so a new Image gets a blank sprite as
// an unassigned field loads) and its fill amount (kept within 0..1).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField]
		Sprite m_Sprite;
		float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}
}
