// Part of the engine stand-in (no Unity counterpart): calls a script's messages (Awake, Update, ...) and the
// methods named to Invoke/StartCoroutine by name through reflection, public or not, inherited too, and logs
// what they throw.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (cache.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				if (found != null)
					break;
			}
			cache[key] = found;
			return found;
		}

		/// <summary>Calls the message if the object's class has it; returns what it returned (null if it threw).</summary>
		internal static object Call(object target, string name, object[] args, bool warnIfMissing = false)
		{
			MethodInfo m = Find(target.GetType(), name, args == null ? 0 : args.Length);
			if (m == null)
			{
				if (warnIfMissing)
					Debug.LogError("Method '" + name + "' not found on " + target.GetType().Name);
				return null;
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
