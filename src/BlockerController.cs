/*
 * Turns the Collider on its own GameObject on or off for other code, through the static Instance,
 * which is set in Start.
 */
using UnityEngine;
using SmartLocalization;

public class BlockerController : MonoBehaviour
{
	
	private Collider colliderBlocker;
	public static BlockerController Instance;
	
	
	
	void Start ()
	{
		
		colliderBlocker = gameObject.GetComponent<Collider> ();
		Instance = this;
	
	}
	
	public void toggleBlocker (bool on)
	{
		Debug.Log ("toggle blocker");
		if (on)
		{
			colliderBlocker.enabled = true;
		} else
		{
			colliderBlocker.enabled = false;
		}
	}
	
	void Update ()
	{

	}
	
}
