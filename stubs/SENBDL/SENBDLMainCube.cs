// Stand-in for the main cube of the Sonic Ether "Natural Bloom & Dirty Lens" demo scene, whose other
// demo scripts the project ships: the one field they read.
using UnityEngine;

public class SENBDLMainCube : MonoBehaviour
{
	public Color glowColor;
}
