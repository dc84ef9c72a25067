/*
 * Spins a cloud about its z axis each update at GlobalSpeed plus its own random speed, in a
 * direction shared by all clouds.
 */
using UnityEngine;

public class CloudMovement : AnimatingUpdater {

	public static float GlobalSpeed = 1f;
	public static int GlobalDirection = 1;

	[SerializeField]
	protected float randomSpeed;
	[SerializeField]
	protected float height = 10f;

	public void SetHeight(float height)
	{
		transform.GetChild (0).localPosition = new Vector3 (0f, height);
	}

	public void SetRandomSpeed(float min, float max)
	{
		randomSpeed = Random.Range (min, max);
	}

	public void Reverse()
	{
		// Flips the static direction, so one call reverses every cloud and two calls undo each
		// other.
		GlobalDirection *= -1;
	}

	protected override void UpdateProgress (float deltaTime)
	{
		transform.localEulerAngles += new Vector3(0f, 0f, deltaTime * ( GlobalSpeed + randomSpeed) * GlobalDirection);
	}
}
