/*
 * Drives a second skeleton alongside the main one, sending walk, dance, idle and sorting-layer
 * changes to both.
 */
using UnityEngine;

public class TwinsPeopleAnimation : PeopleAnimation {

	/*Input*/
	public SkeletonAnimation TwinsSkeleton;
	[SerializeField]
	protected float twinsSpacingAngle = 5f;

	public override void Dance(int level) {
		SetDance(level, PeopleSkeleton, TwinsSkeleton);
	}

	public override void Idle() {
		SetIdle(PeopleSkeleton, TwinsSkeleton);
	}

	public override void Walk(WalkDirection direction) {
		SetWalk(direction, PeopleSkeleton, TwinsSkeleton);
	}

	public override void SetHeight(float height) {
		base.SetHeight(height);
		// Both skeletons start at the given height and are then rotated in opposite directions
		// about the planet centre on the Z axis, so they stand twinsSpacingAngle degrees to either
		// side of the base spot.
		PeopleSkeleton.transform.RotateAround(PlanetController.Instance.PlanetBody.position, new Vector3(0f, 0f, 1f), twinsSpacingAngle);
		TwinsSkeleton.transform.localPosition = new Vector3(0f, height, 0f);
		TwinsSkeleton.transform.RotateAround(PlanetController.Instance.PlanetBody.position, new Vector3(0f, 0f, 1f), -twinsSpacingAngle);
	}

	public override void SetLayer (string layerName, int order) {
		base.SetLayer (layerName, order);
		TwinsSkeleton.gameObject.SetSortingLayer(layerName, order);
	}
}
