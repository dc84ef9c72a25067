/*
 * Pulses each cube's emission and light color from the inverted glow color of
 * SENBDLGlobal.mainCube, with a random pulse speed and phase per cube.
 */
using UnityEngine;

public class SENBDLGlowingOrbitingCube : MonoBehaviour {
	private float pulseSpeed;
	private float phase;
	
	private Vector3 Vec3(float x) {
		return new Vector3(x, x, x);
	}
	// Use this for initialization
	void Start () {
		transform.localScale = Vec3(1.5f);		
		pulseSpeed = Random.Range(4f, 8f);
		phase = Random.Range(0, Mathf.PI*2);
	}
	
	// Update is called once per frame
	void Update () {
		Color emissionColor;
		emissionColor = SENBDLGlobal.mainCube.glowColor;
		emissionColor.r = 1 - emissionColor.r;
		emissionColor.g = 1 - emissionColor.g;
		emissionColor.b = 1 - emissionColor.b;
		emissionColor = Color.Lerp(emissionColor, Color.white, 0.1f);
		// The sine maps to 0.02 to 1 and is squared; e.g. sine -1 gives 0.0004, sine 1 gives 1,
		// scaling alpha too.
		emissionColor *= Mathf.Pow(Mathf.Sin(Time.time * pulseSpeed + phase) * 0.49f + 0.51f, 2);
		GetComponent<Renderer>().material.SetColor("_EmissionColor", emissionColor);
		GetComponent<Light>().color = emissionColor;
	}
}
