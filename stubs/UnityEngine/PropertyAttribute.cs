// Stand-in for the Unity engine's PropertyAttribute: the base of inspector drawing attributes (subclassed by the project).
using System;

namespace UnityEngine
{
	public abstract class PropertyAttribute : Attribute
	{
	}
}
