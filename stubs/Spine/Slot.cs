// Stand-in for spine-csharp's Slot: a slot at rest, fully opaque.
namespace Spine
{
	public class Slot
	{
		public float A
		{
			get { return 1f; }
		}
	}
}
