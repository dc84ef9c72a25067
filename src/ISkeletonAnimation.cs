/*
 * Skeleton animation with three bone-update events, a LateUpdate step, and its Spine Skeleton.
 */
using Spine;

public interface ISkeletonAnimation {
	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;
	void LateUpdate();

	Skeleton Skeleton { get; }
}
