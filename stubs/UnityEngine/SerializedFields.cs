// Part of the engine stand-in (no Unity counterpart): Unity's serialization rules as the stand-in needs them.
// Which fields are serialized, what an unassigned serialized field loads as (Fill), and the field copy of
// Instantiate (Copy), which remaps references into the copied hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class SerializedFields
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>();

		static bool IsBase(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
				|| t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		/// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized], inherited ones too.</summary>
		internal static FieldInfo[] Of(Type type)
		{
			return Collect(type, serialized, false);
		}

		/// <summary>The fields Instantiate copies: the serialized ones, and for the stand-in's own classes every field not [NonSerialized].</summary>
		static FieldInfo[] CopiedOf(Type type)
		{
			return Collect(type, copied, true);
		}

		static FieldInfo[] Collect(Type type, Dictionary<Type, FieldInfo[]> cache, bool stubsPrivate)
		{
			if (cache.TryGetValue(type, out FieldInfo[] found))
				return found;
			var list = new List<FieldInfo>();
			for (Type t = type; !IsBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializableType(f.FieldType))
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || (stubsPrivate && t.Assembly == typeof(Object).Assembly))
						list.Add(f);
				}
			found = list.ToArray();
			cache[type] = found;
			return found;
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
				return !t.IsPointer && t != typeof(IntPtr);
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(t.GetGenericArguments()[0]);
			return IsSerializableClass(t);
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t)
				&& !typeof(IDictionary).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		// ---- fill ----

		/// <summary>Gives each unassigned serialized field of a new component or asset what an unassigned field loads as.</summary>
		internal static void Fill(object target, List<Type> creating)
		{
			Component host = target as Component;
			foreach (FieldInfo f in Of(target.GetType()))
			{
				if (f.FieldType.IsValueType || f.GetValue(target) != null)
					continue;
				// A reference hidden from the inspector is never assigned in a scene: it loads as null.
				if (f.IsDefined(typeof(HideInInspector), true) && typeof(Object).IsAssignableFrom(f.FieldType))
					continue;
				object value = Blank(f.FieldType, f.Name, host, creating, 0);
				if (value != null)
					f.SetValue(target, value);
			}
		}

		static object Blank(Type type, string name, Component host, List<Type> creating, int depth)
		{
			if (type == typeof(string))
				return "";
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (depth > 0)
					return null;
				if (type == typeof(GameObject))
					return host == null ? null : NewObject(host, name, type);
				if (typeof(Transform).IsAssignableFrom(type))
					return host == null ? null : NewObject(host, name, type).transform;
				if (typeof(Component).IsAssignableFrom(type))
				{
					if (host == null || type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour)
						|| type == typeof(MonoBehaviour) || creating.Contains(type))
						return null;
					GameObject owner = NewObject(host, name, type);
					return owner.GetComponent(type) ?? PlayerLoop.AddComponent(owner, type);
				}
				return BlankAsset(type, name, creating);
			}
			if (IsSerializableClass(type) && depth < 8)
			{
				object obj = New(type);
				if (obj != null)
					foreach (FieldInfo f in Of(type))
						if (!f.FieldType.IsValueType && f.GetValue(obj) == null)
						{
							object value = Blank(f.FieldType, f.Name, host, creating, depth + 1);
							if (value != null)
								f.SetValue(obj, value);
						}
				return obj;
			}
			return null;
		}

		internal static object Get(Component host, string field)
		{
			return Array.Find(Of(host.GetType()), x => x.Name == field)?.GetValue(host);
		}

		/// <summary>Applies a view's .prefab line to a serialized field: an event gets a persistent call of "Class.Method" on the
		/// nearest Class from the field's object up (the view's root, or a list's cell); a single reference gets the named
		/// components put on the object it refers to, and then refers to one of those that is of its type (a list's cell
		/// class), or, named another field of its class, refers to that field's object (its component of the field's type,
		/// put on it if it has none) in place of its blank one; an array or List field gets the values as text, blank assets
		/// named by the values (a sprite set), or for components and GameObjects as many blank children as the first value
		/// says, each also carrying the classes the other values name.</summary>
		internal static void Set(Component host, string field, string[] values, Func<string, Type> componentType)
		{
			FieldInfo f = Array.Find(Of(host.GetType()), x => x.Name == field);
			object single = f.GetValue(host);
			if (single is Events.UnityEventBase unityEvent)
			{
				int dot = values[0].LastIndexOf('.');
				Component target = null;
				for (Transform t = host.transform; t != null && target == null; t = t.parent)
					target = t.gameObject.GetComponent(componentType(values[0].Substring(0, dot)));
				unityEvent.AddPersistentListener(target, values[0].Substring(dot + 1));
				return;
			}
			FieldInfo other = Array.Find(Of(host.GetType()), x => x.Name == values[0]);
			if (other != null && (single is Component || single is GameObject))
			{
				object to = other.GetValue(host);
				GameObject go = to as GameObject ?? ((Component)to).gameObject;
				Object.DestroyImmediate(single as GameObject ?? ((Component)single).gameObject);
				f.SetValue(host, f.FieldType == typeof(GameObject) ? go : (object)(go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType)));
				return;
			}
			if (single is Component || single is GameObject || typeof(Component).IsAssignableFrom(f.FieldType))
			{
				GameObject owner = single as GameObject ?? (single as Component)?.gameObject ?? NewObject(host, field, f.FieldType);
				foreach (string value in values)
				{
					Component added = owner.AddComponent(componentType(value));
					if (f.FieldType.IsInstanceOfType(added))
						f.SetValue(host, added);
				}
				return;
			}
			Type type = f.FieldType, element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			bool children = element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element);
			var items = new List<object>();
			for (int i = 0; i < (children ? int.Parse(values[0]) : values.Length); i++)
			{
				items.Add(children ? Blank(element, field + i, host, new List<Type>(), 0)
					: element == typeof(string) ? values[i] : BlankAsset(element, values[i], new List<Type>()));
				for (int k = 1; children && k < values.Length; k++)
					(items[i] as GameObject ?? ((Component)items[i]).gameObject).AddComponent(componentType(values[k]));
			}
			Array array = Array.CreateInstance(element, items.Count);
			for (int i = 0; i < items.Count; i++)
				array.SetValue(items[i], i);
			f.SetValue(host, type.IsArray ? array : Activator.CreateInstance(type, array));
		}

		/// <summary>The object a reference field of that type refers to: the object of that name under the host that the view
		/// made, cell or not; else for a list's cell, a blank prefab (an asset), not an object on screen; else a new child of
		/// that name.</summary>
		static GameObject NewObject(Component host, string name, Type type)
		{
			Transform made = ByView(host.transform, name);
			if (made != null)
				return made.gameObject;
			if (typeof(Tacticsoft.TableViewCell).IsAssignableFrom(type))
			{
				PlayerLoop.nextIsAsset = true;
				return new GameObject(name);
			}
			var go = new GameObject(name);
			go.transform.SetParent(host.transform, false);
			return go;
		}

		internal static Transform ByView(Transform parent, string name)
		{
			foreach (Transform child in parent.children)
			{
				Transform found = child.name == name && child.owner.byView ? child : ByView(child, name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>A blank asset of an asset type (Sprite, AudioClip, a ScriptableObject ...), or null if it can't be made.</summary>
		internal static Object BlankAsset(Type type, string name, List<Type> creating)
		{
			if (type.IsAbstract || type == typeof(Object) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)
				|| creating.Contains(type))
				return null;
			Object asset;
			try
			{
				asset = Activator.CreateInstance(type, true) as Object;
			}
			catch (MissingMethodException)
			{
				return null;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			if (asset == null)
				return null;
			asset.name = name;
			creating.Add(type);
			try
			{
				Fill(asset, creating);
			}
			finally
			{
				creating.RemoveAt(creating.Count - 1);
			}
			return asset;
		}

		static object New(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(type);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// ---- copy ----

		/// <summary>Copies the serialized fields of one object into another, mapping references through the map.</summary>
		internal static void Copy(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in CopiedOf(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsValueType || value is string)
				return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			if (depth > 16 || !IsSerializableClass(t))
				return null;
			object clone = New(t);
			if (clone != null)
				foreach (FieldInfo f in CopiedOf(t))
					f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
			return clone;
		}
	}
}
