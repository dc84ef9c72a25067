// Stand-in for the Unity engine's HideInInspector attribute: an editor hint (the field stays serialized).
using System;

namespace UnityEngine
{
	public sealed class HideInInspector : Attribute
	{
	}
}
