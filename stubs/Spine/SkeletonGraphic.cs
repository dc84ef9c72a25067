// Stand-in for spine-unity's SkeletonGraphic: a UI graphic holding a skeleton and an AnimationState advanced each
// Update by the frame time. Initialize(true) rebuilds both from the data asset and raises OnRebuild. Global
// namespace, as src names it without importing Spine.Unity.
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SkeletonGraphic : MaskableGraphic
{
	public delegate void SkeletonRendererDelegate(SkeletonGraphic skeletonGraphic);

	public event SkeletonRendererDelegate OnRebuild;

	public SkeletonDataAsset skeletonDataAsset;

	Skeleton skeleton = new Skeleton();
	Spine.AnimationState state = new Spine.AnimationState();

	public Spine.AnimationState AnimationState
	{
		get { return state; }
	}

	public Skeleton Skeleton
	{
		get { return skeleton; }
	}

	public bool IsValid
	{
		get { return skeleton != null; }
	}

	public void Initialize(bool overwrite)
	{
		if (IsValid && !overwrite)
			return;
		skeleton = new Skeleton();
		state = new Spine.AnimationState();
		if (OnRebuild != null)
			OnRebuild(this);
	}

	public virtual void Update()
	{
		state.Update(Time.deltaTime);
	}
}
