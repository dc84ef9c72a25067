// Stand-in for the Unity engine's UI Text: a label's string, size and alignment.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField]
		string m_Text = "";

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public int fontSize { get; set; } = 14;

		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
	}
}
