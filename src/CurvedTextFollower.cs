/*
 * Places its transform at the midpoint of vertices 0 and 3 of the bent text and rotates it to
 * match their direction.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CurvedTextFollower : MonoBehaviour
{
	[SerializeField] private CurvedText mainText;
    
	protected void Update()
	{
		if (mainText != null && mainText.UVRef.Count > 0 && mainText.UVRef.Count % 4 == 0)
		{
			transform.localPosition = Vector3.Lerp (mainText.UVRef [0], mainText.UVRef [3], 0.5f);
			transform.localRotation = Quaternion.FromToRotation (Vector3.up, mainText.UVRef [0] - mainText.UVRef [3]);
		}
	}
}
