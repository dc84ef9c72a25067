/*
 * Mutable static state shared across scripts. Until code assigns them, the rotation is all zeros,
 * the cube is null and timeScale is 0.
 */
using UnityEngine;
public static class SENBDLGlobal{
	public static Quaternion sphereOfCubesRotation;
	public static SENBDLMainCube mainCube;
	public static float timeScale;
}
