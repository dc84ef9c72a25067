/*
 * Logs a message when an animation event calls AnimationEnd.
 */
using UnityEngine;

public class UpgradeEffectEvent : MonoBehaviour
{

	public void AnimationEnd()
	{
		Debug.Log("Upgrade Effect End");
	}
}
