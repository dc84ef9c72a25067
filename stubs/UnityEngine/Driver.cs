// Part of the engine stand-in (no Unity counterpart): the driver that does the Unity player's part for the
// player and the tests. Register scene builders, load a scene, run frames at a frame time, quit, reset.
using System;

namespace UnityEngine
{
	public static class Driver
	{
		const float DefaultFrameTime = 1f / 30f;
		internal static bool quitRequested;

		/// <summary>Every Debug log line (type and text).</summary>
		public static event Action<LogType, string> LogReceived;

		/// <summary>Seconds of game time a frame takes.</summary>
		public static float FrameTime { get; set; } = DefaultFrameTime;

		/// <summary>For tests only: takes the device offline (Application.internetReachability reports no network).
		/// Off after Reset.</summary>
		public static bool Offline { get; set; }

		/// <summary>True once Application.Quit was called.</summary>
		public static bool QuitRequested { get { return quitRequested; } }

		/// <summary>Registers the builder that creates a scene's GameObjects.</summary>
		public static void RegisterScene(string name, Action build)
		{
			PlayerLoop.RegisterScene(name, build);
		}

		/// <summary>Loads a scene as SceneManager.LoadScene does; carried out at once when no frame runs.</summary>
		public static void LoadScene(string name)
		{
			PlayerLoop.RequestScene(name, null);
			if (!PlayerLoop.inFrame)
				PlayerLoop.LoadPendingScene();
		}

		/// <summary>Holds a key down for the next frame (KeyCode.None: a touch, which only counts as any key).</summary>
		public static void PressKey(KeyCode key)
		{
			if (key != KeyCode.None)
				Input.down.Add(key);
			Input.anyDown = true;
		}

		/// <summary>Where the pointer is on the screen (Input.mousePosition).</summary>
		public static Vector3 PointerPosition
		{
			get { return Input.pointer; }
			set { Input.pointer = value; }
		}

		/// <summary>Runs frames.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				PlayerLoop.RunFrame();
		}

		/// <summary>Runs frames until that much game time passed.</summary>
		public static void RunSeconds(float seconds)
		{
			float end = Time.time + seconds - 1e-5f;
			while (Time.time < end)
				PlayerLoop.RunFrame();
		}

		/// <summary>Sends OnApplicationPause(true) and OnApplicationQuit to every live component, destroys every object
		/// (OnDisable, OnDestroy) and saves PlayerPrefs, as the player does when it closes.</summary>
		public static void Quit()
		{
			PlayerLoop.Quit();
		}

		/// <summary>For tests: forgets every object (without messages), the scenes, time, pending work and loaded
		/// resources; PlayerPrefs are read again from the (maybe changed) persistentDataPath on next use.</summary>
		public static void Reset()
		{
			PlayerLoop.Reset();
			Input.EndFrame();
			Input.pointer = Vector3.zero;
			Resources.Forget();
			PlayerPrefs.Forget();
			FrameTime = DefaultFrameTime;
			quitRequested = false;
			Offline = false;
		}

		internal static void RaiseLog(LogType type, string text)
		{
			LogReceived?.Invoke(type, text);
		}
	}
}
