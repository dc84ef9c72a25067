// Stand-in for spine-csharp's Skeleton: the posed instance of a skeleton. There is no skeleton data here, so
// FindBone/FindSlot give a bone or slot at rest, made on first request and kept by name.
using System.Collections.Generic;

namespace Spine
{
	public class Skeleton
	{
		// Public here because src reads them directly (they were internal fields of the runtime compiled into the game).
		public bool flipX;
		public bool flipY;

		readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
		readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

		public bool FlipX
		{
			get { return flipX; }
			set { flipX = value; }
		}

		/// <summary>The skin last set.</summary>
		public string SkinName { get; private set; }

		public Bone FindBone(string boneName)
		{
			Bone bone;
			if (!bones.TryGetValue(boneName, out bone))
			{
				bone = new Bone();
				bones[boneName] = bone;
			}
			return bone;
		}

		public Slot FindSlot(string slotName)
		{
			Slot slot;
			if (!slots.TryGetValue(slotName, out slot))
			{
				slot = new Slot();
				slots[slotName] = slot;
			}
			return slot;
		}

		public void SetSkin(string skinName)
		{
			SkinName = skinName;
		}
	}
}
