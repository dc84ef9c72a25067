// Part of the engine stand-in (no Unity counterpart): Object.Instantiate. A GameObject (or a component's
// GameObject) is copied with its whole hierarchy: the same components, their serialized fields copied, references
// that point inside the copied hierarchy remapped to the copy; then the copy gets Awake/OnEnable if it is active.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Builds the copy tree first, mapping each original to its copy, then copies serialized fields
	/// with that map, so every copy a field may point to already exists.
	/// </summary>
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(source, map, pairs);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> pair in pairs)
				SerializedFields.Copy(pair.Key, pair.Value, map);
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			PlayerLoop.RefreshHierarchy(root);
			if (original is GameObject)
				return root;
			// A component that was destroyed or failed to construct has no map entry, so null is
			// returned.
			return map.TryGetValue(original, out Object result) ? result : null;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(source.name);
			go.activeFlag = source.activeFlag;
			go.layer = source.layer;
			go.tag = source.tag;
			map[source] = go;
			RectTransform from = source.rectTransform, to = go.rectTransform;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			to.anchorMin = from.anchorMin;
			to.anchorMax = from.anchorMax;
			to.pivot = from.pivot;
			to.sizeDelta = from.sizeDelta;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy;
				try
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
				}
				catch (System.Reflection.TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
					continue;
				}
				if (c is Behaviour b)
					((Behaviour)copy).enabledFlag = b.enabledFlag;
				PlayerLoop.Attach(go, copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in source.rectTransform.children)
			{
				if (child.owner.destroyed)
					continue;
				GameObject childCopy = CopyTree(child.owner, map, pairs);
				childCopy.transform.parentTransform = to;
				to.children.Add(childCopy.transform);
			}
			return go;
		}
	}
}
