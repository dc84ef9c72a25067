/*
 * Debug keys a, s, d, f and h restart jukebox animations at normal speed; g shows idle frozen at
 * its first frame.
 */
using UnityEngine;

public class TestAnimator : MonoBehaviour {

	public Animator anim;
	void Start ()
	{

	}

	void Update () {
		if (Input.GetKeyDown ("a")) {
			// บังคับอนิเมชั่น
			anim.speed = 1;
			// Layer 0 and normalized time 0 restart the state from its first frame even if it is
			// already playing.
			anim.Play ("Animation_jukebox01_start", 0, 0f);
		}
		if (Input.GetKeyDown ("s")) {
			// บังคับอนิเมชั่น
			anim.speed = 1;
			anim.Play ("Animation_jukebox01_idle", 0, 0f);
		}
		if (Input.GetKeyDown ("d")) {
			// บังคับอนิเมชั่น
			anim.speed = 1;
			anim.Play ("Animation_jukebox01_draw", 0, 0f);
		}
		if (Input.GetKeyDown ("f")) {
			// บังคับอนิเมชั่น
			anim.speed = 1;
			anim.Play ("Animation_jukebox01_reward", 0, 0f);
		}
		if (Input.GetKeyDown ("g")) {
			// บังคับอนิเมชั่น
			anim.speed = 0;
			anim.Play ("Animation_jukebox01_idle", 0, 0f);
		}
		if (Input.GetKeyDown ("h")) {
			// บังคับอนิเมชั่น
			anim.speed = 1;
			anim.Play ("Animation_jukebox01_drawing", 0, 0f);
		}
	}
}
