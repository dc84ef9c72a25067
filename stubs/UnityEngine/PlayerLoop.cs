// Part of the engine stand-in (no Unity counterpart): the objects of the running game and the player loop that
// drives them as the engine does (messages, coroutines, invokes, deferred destroys, scene loads, time, playing sounds,
// the plugins' answers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class PlayerLoop
	{
		sealed class InvokeEntry
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
			internal float repeat;
		}

		sealed class DelayedDestroy
		{
			internal Object target;
			internal double due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Component> pendingStart = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<DelayedDestroy> destroys = new List<DelayedDestroy>();
		static readonly List<Type> creating = new List<Type>();
		static readonly List<Action> posted = new List<Action>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		static readonly List<AsyncOperation> pendingSceneOps = new List<AsyncOperation>();
		static double clock;
		static double realClock;
		internal static bool inFrame;
		static bool inEndOfFrame;
		internal static bool nextIsAsset;

		// ---- objects ----

		internal static void Register(GameObject go)
		{
			if (nextIsAsset)
			{
				go.isAsset = true;
				nextIsAsset = false;
			}
			objects.Add(go);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go == null)
				throw new NullReferenceException();
			if (typeof(Transform).IsAssignableFrom(type))
				return go.transform;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsGenericTypeDefinition)
			{
				Debug.LogError("AddComponent: can't add " + type + " to " + go.name);
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && go.GetComponent(t) == null)
						AddComponent(go, t);
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			c.owner = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb)
				behaviours.Add(mb);
			creating.Add(type);
			try
			{
				SerializedFields.Fill(c, creating);
			}
			finally
			{
				creating.RemoveAt(creating.Count - 1);
			}
			Refresh(c);
			return c;
		}

		/// <summary>Attaches a component made elsewhere (Instantiate) without messages.</summary>
		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb)
				behaviours.Add(mb);
		}

		/// <summary>Brings a component's messages in line with its object's active state and its enabled flag.</summary>
		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.owner == null)
				return;
			bool live = c.owner.activeInHierarchy;
			if (live && !c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour)
					Messages.Call(c, "Awake", null);
				if (c.destroyed)
					return;
				live = c.owner.activeInHierarchy;
			}
			bool on = live && c.awoken && (!(c is Behaviour b) || b.enabledFlag);
			if (on && !c.enabledState)
			{
				c.enabledState = true;
				if (!c.started)
					pendingStart.Add(c);
				if (c is MonoBehaviour)
					Messages.Call(c, "OnEnable", null);
			}
			else if (!on && c.enabledState)
			{
				c.enabledState = false;
				if (c is MonoBehaviour)
					Messages.Call(c, "OnDisable", null);
			}
			if (!live && c is MonoBehaviour owner && coroutines.Count > 0)
				StopCoroutines(owner, co => true);
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			if (go == null || go.destroyed)
				return;
			foreach (GameObject g in Subtree(go))
				foreach (Component c in g.components.ToArray())
					Refresh(c);
		}

		internal static List<GameObject> Subtree(GameObject go)
		{
			var list = new List<GameObject>();
			AddSubtree(go, list);
			return list;
		}

		static void AddSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				AddSubtree(child.owner, list);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add(new DelayedDestroy { target = obj, due = clock + delay });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = Subtree(go);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.enabledState && !c.destroyed)
						{
							c.enabledState = false;
							if (c is MonoBehaviour)
								Messages.Call(c, "OnDisable", null);
						}
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && c is MonoBehaviour && !c.destroyed)
							Messages.Call(c, "OnDestroy", null);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
						c.destroyed = true;
				}
				go.transform.parentTransform?.children.Remove(go.transform);
				go.transform.parentTransform = null;
			}
			else if (obj is Component c)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
					return;
				}
				if (c.enabledState)
				{
					c.enabledState = false;
					if (c is MonoBehaviour)
						Messages.Call(c, "OnDisable", null);
				}
				if (c.awoken && c is MonoBehaviour)
					Messages.Call(c, "OnDestroy", null);
				c.destroyed = true;
				c.owner.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		internal static Object FindObjectOfType(Type type)
		{
			List<Object> found = FindObjectsOfType(type, true);
			return found.Count > 0 ? found[0] : null;
		}

		internal static List<Object> FindObjectsOfType(Type type, bool first = false)
		{
			var found = new List<Object>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c))
						found.Add(c);
				if (first && found.Count > 0)
					break;
			}
			return found;
		}

		internal static GameObject Find(string path)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return null;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
					continue;
				Transform t = go.transform.parentTransform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					if (t == null || t.owner.name != parts[i])
						match = false;
					else
						t = t.parentTransform;
				}
				if (match && (!rooted || t == null))
					return go;
			}
			return null;
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			StepCoroutine(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && !co.done && which(co))
					co.done = true;
		}

		static void StepCoroutine(Coroutine co)
		{
			co.lastStepFrame = Time.frame;
			co.waitFor = null;
			co.resumeTime = 0;
			co.endOfFrameAt = -1;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (co.done)
					return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
						co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				if (y is WaitForSeconds wait)
					co.resumeTime = Time.time + wait.seconds;
				else if (y is WaitForEndOfFrame)
					co.endOfFrameAt = inFrame && !inEndOfFrame ? Time.frame : Time.frame + 1;
				else if (y is Coroutine || y is AsyncOperation)
					co.waitFor = y;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.done || co.lastStepFrame >= Time.frame || co.endOfFrameAt >= 0)
				return false;
			if (co.waitFor is Coroutine other)
				return other.done;
			if (co.waitFor is AsyncOperation op)
				return op.isDone;
			return Time.time + 1e-5f >= co.resumeTime;
		}

		static bool Alive(Coroutine co)
		{
			if (!co.done && (!co.owner || !co.owner.gameObject.activeInHierarchy))
				co.done = true;
			return !co.done;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = clock + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		}

		/// <summary>Runs a call at the start of the next frame, as a plugin's answer from the native side arrives.</summary>
		internal static void Post(Action call)
		{
			posted.Add(call);
		}

		static void RunPosted()
		{
			Action[] calls = posted.ToArray();
			posted.Clear();
			foreach (Action call in calls)
			{
				try
				{
					call();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		// ---- scenes ----

		internal static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		internal static void RequestScene(string name, AsyncOperation op)
		{
			pendingScene = name;
			if (op != null)
				pendingSceneOps.Add(op);
		}

		internal static void LoadPendingScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null && !go.dontDestroyOnLoad && !go.isAsset)
					DestroyNow(go);
			if (scenes.TryGetValue(name, out Action build))
			{
				try
				{
					build();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			else
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			foreach (AsyncOperation op in pendingSceneOps)
				op.done = true;
			pendingSceneOps.Clear();
		}

		// ---- the frame ----

		internal static void RunFrame()
		{
			Time.frame++;
			inFrame = true;
			try
			{
				RunPosted();
				RunStarts();
				// FixedUpdate is sent exactly once per frame here, whatever Time.fixedDeltaTime
				// holds, whereas Unity sends it zero or more times per frame to keep a fixed step
				// of simulated time.
				ForEachBehaviour("FixedUpdate");
				RunStarts();
				ForEachBehaviour("Update");
				foreach (Coroutine co in coroutines.ToArray())
					if (Alive(co) && Ready(co))
						StepCoroutine(co);
				RunInvokes();
				ForEachBehaviour("LateUpdate");
				inEndOfFrame = true;
				foreach (Coroutine co in coroutines.ToArray())
					if (Alive(co) && co.endOfFrameAt >= 0 && co.endOfFrameAt <= Time.frame)
						StepCoroutine(co);
				inEndOfFrame = false;
				RunDestroys();
				if (pendingScene != null)
					LoadPendingScene();
				Compact();
			}
			finally
			{
				Input.EndFrame();
				inFrame = false;
				inEndOfFrame = false;
			}
			clock += Driver.FrameTime * Time.timeScale;
			realClock += Driver.FrameTime;
			Time.currentTime = (float)clock;
			Time.unscaledTime = (float)realClock;
			AudioSource.Advance(Driver.FrameTime * Time.timeScale);
		}

		static void RunStarts()
		{
			var later = new List<Component>();
			for (int i = 0; i < pendingStart.Count; i++)
			{
				Component c = pendingStart[i];
				if (c.destroyed || c.started)
					continue;
				if (!c.enabledState)
				{
					later.Add(c);
					continue;
				}
				c.started = true;
				if (c is MonoBehaviour mb && Messages.Call(mb, "Start", null) is IEnumerator routine && mb && mb.gameObject.activeInHierarchy)
					StartCoroutine(mb, routine, null);
			}
			pendingStart = later;
		}

		static void ForEachBehaviour(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.enabledState && mb.started && !mb.destroyed && Messages.Find(mb.GetType(), message, 0) != null)
					Messages.Call(mb, message, null);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e))
					continue;
				if (!e.owner)
				{
					invokes.Remove(e);
					continue;
				}
				if (e.due > clock + 1e-5)
					continue;
				if (e.repeat > 0f)
					e.due += e.repeat;
				else
					invokes.Remove(e);
				Messages.Call(e.owner, e.method, null, true);
			}
		}

		static void RunDestroys()
		{
			while (true)
			{
				DelayedDestroy next = destroys.Find(d => d.due <= clock + 1e-5);
				if (next == null)
					break;
				destroys.Remove(next);
				if (next.target)
					DestroyNow(next.target);
			}
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
			destroys.RemoveAll(d => !d.target);
		}

		// ---- quit and reset ----

		internal static void Quit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && !mb.destroyed)
					Messages.Call(mb, "OnApplicationPause", new object[] { true });
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && !mb.destroyed)
					Messages.Call(mb, "OnApplicationQuit", null);
			// As the player closes: every object goes, with OnDisable and OnDestroy, before the prefs are written.
			foreach (GameObject go in objects.ToArray())
				if (!go.isAsset && go.transform.parentTransform == null)
					DestroyNow(go);
			PlayerPrefs.Save();
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			AudioSource.playing.Clear();
			creating.Clear();
			posted.Clear();
			scenes.Clear();
			pendingScene = null;
			pendingSceneOps.Clear();
			clock = 0;
			realClock = 0;
			Time.currentTime = 0f;
			Time.unscaledTime = 0f;
			Time.frame = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			inFrame = false;
			inEndOfFrame = false;
			nextIsAsset = false;
		}
	}
}
