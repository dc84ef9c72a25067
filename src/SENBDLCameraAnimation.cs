/*
 * Orbits the camera around the origin along randomly chosen Euler rates while keeping it aimed at
 * the origin.
 */
using UnityEngine;

public class SENBDLCameraAnimation : MonoBehaviour {
	private Vector3 randomRotation;
	private Vector3 randomModRotation;
	
	// Use this for initialization
	void Start () {
		randomRotation = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
		randomRotation = Vector3.Normalize(randomRotation);
		randomModRotation = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
		randomModRotation = Vector3.Normalize(randomModRotation);		
	}
	
	// Update is called once per frame
	void Update () {
		float RADIAL;
		// The radius swings between 15 and 50 on a 30 s cosine cycle, starting at 50; cubing the 0
		// to 1 term keeps it near 15 longer.
		RADIAL = 15 + Mathf.Pow((Mathf.Cos(Time.time * Mathf.PI / 15) * 0.5f + 0.5f), 3) * (50 - 15);
		
		Vector3 pos;
		// Euler angles grow at 25 degrees per second scaled by the random unit vector, rotating an
		// up vector of that radius.
		pos = Quaternion.Euler(randomRotation * Time.time * 25.0f) * (Vector3.up * RADIAL);
		transform.position = pos;
		transform.LookAt(Vector3.zero);
	}
}
