// Stand-in for the Unity engine's ExecuteInEditMode attribute: an editor hint, no effect here.
using System;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
