// Stand-in for the Unity engine's SerializeField attribute: marks a non-public field as serialized.
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute
	{
	}
}
