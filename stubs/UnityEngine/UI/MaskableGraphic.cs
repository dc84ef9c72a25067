// Stand-in for the Unity engine's MaskableGraphic: a Graphic that masks can clip (no masking here).
namespace UnityEngine.UI
{
	public abstract class MaskableGraphic : Graphic
	{
	}
}
