/*
 * Bone-update delegate that is called with the ISkeletonAnimation raising the event.
 */
using UnityEngine;
using Spine;

public delegate void UpdateBonesDelegate (ISkeletonAnimation skeletonRenderer);
