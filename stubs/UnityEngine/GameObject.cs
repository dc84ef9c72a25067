// Stand-in for the Unity engine's GameObject: a named node carrying components, with active state, component
// look-ups (also by interface type), AddComponent and Find by name or path. Its transform is a RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly RectTransform rectTransform;
		internal bool activeFlag = true;
		internal bool isAsset;
		/// <summary>Made by a view's path line: a serialized field of its name, on a component above it, refers to it.</summary>
		internal bool byView;
		internal bool dontDestroyOnLoad;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			rectTransform = new RectTransform();
			rectTransform.owner = this;
			components.Add(rectTransform);
			PlayerLoop.Register(this);
		}

		public Transform transform { get { return rectTransform; } }

		public GameObject gameObject { get { return this; } }

		public int layer { get; set; }

		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = rectTransform; t != null; t = t.parentTransform)
					if (!t.owner.activeFlag || t.owner.isAsset || t.owner.destroyed)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value)
				return;
			activeFlag = value;
			PlayerLoop.RefreshHierarchy(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return PlayerLoop.AddComponent(this, componentType);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T found)
					return found;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T found)
					list.Add(found);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T found)
					list.Add(found);
			foreach (Transform child in go.rectTransform.children.ToArray())
				if (!child.owner.destroyed)
					Collect(child.owner, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = rectTransform; t != null; t = t.parentTransform)
			{
				if (!t.owner.activeInHierarchy)
					continue;
				T found = t.owner.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		/// <summary>Finds an active object by name, or by a path of names ("Canvas/PopUp_Panel"; a trailing '/' is ignored).</summary>
		public static GameObject Find(string name)
		{
			return PlayerLoop.Find(name);
		}
	}
}
