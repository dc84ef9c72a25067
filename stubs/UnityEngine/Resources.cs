// Stand-in for the Unity engine's Resources: loads from the folder "Resources" beside the running assembly.
// A TextAsset from <path>.json/.txt/.csv/.bytes; a prefab from <path>.prefab, a text file naming the components
// its root carries, one class name a line (blank lines and lines starting with '#' are skipped; "Child/Class" puts
// the class on a new child of that name), and where a view can't work without them, lines "Class.field = values" that fill an array or List field: blank assets named by the
// values (a sprite set), or as many blank children as the value says (see SerializedFields.Set); for a single
// reference field, "Class.field = Class2" puts Class2 on the object the field refers to; for an event field,
// "Class.field = Class2.Method" makes it call that public method of the root's Class2 (a path may also step to
// another Class on the same object: "Class.field.Animator.m_Events = State>Method" gives a clip its event); any
// other asset type gives a blank placeholder named after the last part of the path. Loaded assets are cached by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] TextExtensions = { ".json", ".txt", ".csv", ".bytes" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static Dictionary<string, List<Type>> componentTypes;
		static int assemblyCount;

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return new ResourceRequest { loaded = Load(path), done = true };
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { done = true };
		}

		internal static void Forget()
		{
			cache.Clear();
		}

		static Object Load(string path, Type type)
		{
			bool wantsPrefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (wantsPrefab)
			{
				GameObject prefab = Cached(path + "#prefab", () => LoadPrefab(path)) as GameObject;
				if (prefab != null)
					return type == typeof(Object) || type == typeof(GameObject) ? prefab : (Object)prefab.GetComponent(type);
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
				return Cached(path + "#text", () => LoadText(path));
			if (!wantsPrefab && !type.IsAbstract)
				return Cached(path + "#" + type.FullName, () => SerializedFields.BlankAsset(type, LastPart(path), new List<Type>()));
			return null;
		}

		static Object Cached(string key, Func<Object> load)
		{
			if (cache.TryGetValue(key, out Object found) && found)
				return found;
			found = load();
			if (found != null)
				cache[key] = found;
			return found;
		}

		static string LastPart(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		/// <summary>The file for a resource path and extension, matching names without regard to case as Unity does.</summary>
		static string FindFile(string path, string extension)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] parts = (path + extension).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < parts.Length; i++)
			{
				string exact = Path.Combine(dir, parts[i]);
				bool last = i == parts.Length - 1;
				if (last ? File.Exists(exact) : Directory.Exists(exact))
				{
					dir = exact;
					continue;
				}
				if (!Directory.Exists(dir))
					return null;
				IEnumerable<string> entries = last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir);
				string match = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
				if (match == null)
					return null;
				dir = match;
			}
			return dir;
		}

		static Object LoadText(string path)
		{
			foreach (string ext in TextExtensions)
			{
				string file = FindFile(path, ext);
				if (file != null)
					return new TextAsset(File.ReadAllBytes(file)) { name = LastPart(path) };
			}
			return null;
		}

		static Object LoadPrefab(string path)
		{
			string file = FindFile(path, ".prefab");
			if (file == null)
				return null;
			PlayerLoop.nextIsAsset = true;
			var root = new GameObject(LastPart(path));
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				// "inactive Child": a child that a path line made starts inactive (a tab's list that the code switches on).
				if (line.StartsWith("inactive "))
				{
					SerializedFields.ByView(root.transform, line.Substring(9).Trim()).gameObject.SetActive(false);
					continue;
				}
				int eq = line.IndexOf('=');
				if (eq > 0)
				{
					// Class.field (the Class on the root, else on a child), or Class.field.field... down serialized references (or
					// to another Class on the same object) to the component that holds the last field.
					string[] target = line.Substring(0, eq).Trim().Split('.');
					Type hostType = FindComponentType(target[0]);
					Component host = Array.Find(root.GetComponentsInChildren<Component>(true), c => hostType.IsInstanceOfType(c));
					for (int i = 1; i < target.Length - 1; i++)
						host = SerializedFields.Get(host, target[i]) as Component ?? host.gameObject.GetComponent(FindComponentType(target[i]));
					SerializedFields.Set(host, target[target.Length - 1], line.Substring(eq + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), FindComponentType);
					continue;
				}
				// "Child/Class" (or "Child/Child/Class"): the child at that path carries the class (an object the code finds by name,
				// or that a field of its name refers to, in a container of its own).
				GameObject owner = root;
				string[] steps = line.Split('/');
				for (int i = 0; i < steps.Length - 1; i++)
				{
					Transform child = SerializedFields.ByView(owner.transform, steps[i]);
					if (child == null)
					{
						child = new GameObject(steps[i]) { byView = true }.transform;
						child.SetParent(owner.transform, false);
					}
					owner = child.gameObject;
				}
				line = steps[steps.Length - 1];
				Type type = FindComponentType(line);
				if (type == null)
					Debug.LogError("Prefab '" + path + "': no component class named '" + line + "'.");
				else
					owner.AddComponent(type);
			}
			return root;
		}

		static Type FindComponentType(string name)
		{
			System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (componentTypes == null || assemblies.Length != assemblyCount)
			{
				assemblyCount = assemblies.Length;
				componentTypes = new Dictionary<string, List<Type>>();
				foreach (System.Reflection.Assembly asm in assemblies)
				{
					Type[] types;
					try
					{
						types = asm.GetTypes();
					}
					catch (System.Reflection.ReflectionTypeLoadException e)
					{
						types = e.Types.Where(t => t != null).ToArray();
					}
					foreach (Type t in types)
						if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
						{
							foreach (string key in new[] { t.Name, t.FullName })
							{
								if (!componentTypes.TryGetValue(key, out List<Type> list))
									componentTypes[key] = list = new List<Type>();
								list.Add(t);
							}
						}
				}
			}
			if (!componentTypes.TryGetValue(name, out List<Type> candidates))
				return null;
			return candidates.FirstOrDefault(t => t.FullName == name)
				?? candidates.FirstOrDefault(t => t.Namespace == null)
				?? candidates[0];
		}
	}
}
