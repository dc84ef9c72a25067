/*
 * Starts or stops a set of particle emitters together, reached through a static instance set on
 * Awake.
 */
using UnityEngine;

public class BubblesController : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem[] emitters;

	public static BubblesController Instance;

	void Awake()
	{
		Instance = this;
	}

	public void Play () {
		for(int i = 0; i < emitters.Length; i++) {
			emitters [i].Play ();
		}
	}

	public void Stop () {
		for(int i = 0; i < emitters.Length; i++) {
			emitters [i].Stop ();
		}
	}
}
