// Stand-in for spine-csharp's Bone: a bone at rest, at the skeleton's origin and unrotated.
namespace Spine
{
	public class Bone
	{
		// Public here because src reads them directly (they were internal fields of the runtime compiled into the game).
		public float worldX;
		public float worldY;

		public float WorldRotationX
		{
			get { return 0f; }
		}
	}
}
