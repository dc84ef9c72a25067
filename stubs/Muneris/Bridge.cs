// Stand-in for the Muneris SDK's native bridge (namespace Muneris.Bridge): the lazy Singleton base,
// the native object id and the attribute naming a native class.
using System;

namespace Muneris.Bridge
{
	/// <summary>Instance creates T once, through its constructor even when that is private.</summary>
	public class Singleton<T> where T : class
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = (T)Activator.CreateInstance(typeof(T), true);
				}
				return instance;
			}
		}
	}

	public class ObjectId
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class BridgeObjectInfoAttribute : Attribute
	{
		public string NativeClass { get; set; }
	}
}
