// Stand-in for the Unity engine's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJavaRunnable, AndroidJNI): there is no Java here, so every call does nothing and answers the default
// (null, 0, false, IntPtr.Zero); nothing throws. AndroidJavaObject, AndroidJavaClass and AndroidJavaProxy log each
// call they take (class, method, arguments).
using System;
using System.Linq;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		private readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (!(this is AndroidJavaClass))
				Log("new", args);
		}

		public void Call(string methodName, params object[] args) { Log(methodName, args); }

		public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }

		public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }

		public T GetStatic<T>(string fieldName) { Log(fieldName, null); return default(T); }

		public IntPtr GetRawObject() { return IntPtr.Zero; }

		public void Dispose() { }

		/// <summary>Logs "AndroidJavaClass com.example.Class.method(arg, arg)" (the field's name alone for a field).</summary>
		private void Log(string member, object[] args)
		{
			string call = args == null ? "" : "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")";
			Debug.Log(GetType().Name + " " + className + "." + member + call);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaProxy
	{
		/// <summary>Logs the Java interface the proxy stands for; no call from Java ever comes.</summary>
		public AndroidJavaProxy(string javaInterface)
		{
			Debug.Log("AndroidJavaProxy " + javaInterface);
		}
	}

	public static class AndroidJNI
	{
		public static IntPtr FindClass(string name) { return IntPtr.Zero; }

		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }

		public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID) { return 0; }

		public static int GetArrayLength(IntPtr array) { return 0; }

		public static IntPtr GetObjectArrayElement(IntPtr array, int index) { return IntPtr.Zero; }

		public static string GetStringUTFChars(IntPtr str) { return null; }

		public static void DeleteLocalRef(IntPtr obj) { }
	}
}
