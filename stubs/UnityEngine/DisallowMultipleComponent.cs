// Stand-in for the Unity engine's DisallowMultipleComponent attribute: an editor hint, no effect here.
using System;

namespace UnityEngine
{
	public sealed class DisallowMultipleComponent : Attribute
	{
	}
}
