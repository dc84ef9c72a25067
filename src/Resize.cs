/*
 * Component with an empty Start, so attaching it has no effect of its own.
 */
using UnityEngine;

public class Resize : MonoBehaviour {

	void Start () {
		
	}
}
