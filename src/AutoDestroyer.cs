/*
 * Destroys its own game object once the serialized delay has passed after Start.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroyer : MonoBehaviour
{
	[SerializeField] protected float time = 0.5f;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(time);

		Destroy(gameObject);
	}
}
