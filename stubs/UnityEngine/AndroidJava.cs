// Stand-in for the Unity engine's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJavaRunnable, AndroidJNI): there is no Java here, so every call does nothing and answers the default
// (null, 0, false, IntPtr.Zero); nothing throws.
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }

		public T Call<T>(string methodName, params object[] args) { return default(T); }

		public void CallStatic(string methodName, params object[] args) { }

		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }

		public T GetStatic<T>(string fieldName) { return default(T); }

		public IntPtr GetRawObject() { return IntPtr.Zero; }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) { }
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
