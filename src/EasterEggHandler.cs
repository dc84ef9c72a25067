/*
 * Counts live instances in a static counter through enable and disable. The first click on each
 * instance bursts 60 particles, plays the dissolve animation and adds 10 to a running combo, but
 * only when that combo is above 1.
 */
using UnityEngine;

public class EasterEggHandler : MonoBehaviour
{
	public static int EasterCount { set; get; }

	void OnEnable()
	{
		EasterCount++;
	}

	void OnDisable()
	{
		EasterCount--;
	}

	[SerializeField]
	ParticleSystem emitter;
	[SerializeField]
	SpriteDissolve colorAnimation;
	bool isOpen;

	void OnMouseDown()
	{
		if(!isOpen)
		{
			isOpen = true;
			emitter.Emit(60);
			colorAnimation.Play();

			if(DalriTra.TapWithBeat.instance.Combo > 1){
				DalriTra.TapWithBeat.instance.Combo += 10;
			}
		}
	}

	[SerializeField]
	GameObject ParentObject;

	public void DestoryThis()
	{
		Destroy(ParentObject);
	}
}
