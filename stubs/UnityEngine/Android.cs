// Stand-in for the Unity engine: the Android Java bridge; a call runs the Java-side method the host registered, others do nothing and return defaults.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		// A call runs the Java-side method that the host registered under that name; with none it does nothing.
		public void Call(string methodName, params object[] args) { PlayerHost.CallJava(methodName, args); }
		public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static partial class PlayerHost
	{
		static readonly System.Collections.Generic.Dictionary<string, Action<object[]>> javaMethods = new System.Collections.Generic.Dictionary<string, Action<object[]>>();

		// Java-side plugin methods (such as a platform sign-in) that the host plays.
		public static void RegisterJavaMethod(string methodName, Action<object[]> method) { javaMethods[methodName] = method; }

		internal static void CallJava(string methodName, object[] args)
		{
			if (javaMethods.TryGetValue(methodName, out Action<object[]> method)) method(args);
		}
	}
}
