// Stand-in for spine-unity's SkeletonRenderer: the component holding a skeleton instance. Global namespace, as src
// names it without importing Spine.Unity.
using Spine;
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
	[System.NonSerialized]
	public Skeleton skeleton = new Skeleton();

	public Skeleton Skeleton
	{
		get { return skeleton; }
	}
}
