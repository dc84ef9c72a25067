// Stand-in for the Unity engine's Input: there is no device here. The keys and the pointer are what the player's
// typed lines press (Driver.PressKey, Driver.PointerPosition): a key or a tap is down for one frame; the gyroscope
// is at rest.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Gyroscope gyroscope = new Gyroscope();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static bool anyDown;
		internal static Vector3 pointer;

		public static Gyroscope gyro
		{
			get { return gyroscope; }
		}

		public static Vector3 mousePosition
		{
			get { return pointer; }
		}

		public static bool anyKeyDown
		{
			get { return anyDown; }
		}

		public static bool multiTouchEnabled { get; set; } = true;

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyDown(string name)
		{
			return Enum.TryParse(name, true, out KeyCode key) && down.Contains(key);
		}

		/// <summary>After a frame: what was pressed is no longer new.</summary>
		internal static void EndFrame()
		{
			down.Clear();
			anyDown = false;
		}
	}
}
