// Stand-in for the Unity engine: UnityEngine.Object with Unity's "destroyed object equals null", Destroy, Instantiate and Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value ?? ""; }

		public int GetInstanceID() { return id; }
		internal void NewId() { id = ++nextId; }

		public override int GetHashCode() { return id; }

		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && destroyed;
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Destroy waits until the end of the frame (or t seconds of game time).
		public static void Destroy(Object obj, float t) { if (obj) PlayerHost.QueueDestroy(obj, t); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { if (obj) PlayerHost.DestroyNow(obj); }

		/// <summary>
		/// A child object marks its whole root tree here, unlike Unity, which applies this only to
		/// root GameObjects and warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		// Objects of the type on active GameObjects.
		public static T[] FindObjectsOfType<T>() where T : Object { return PlayerHost.FindAll(typeof(T), false).Cast<T>().ToArray(); }
		public static Object FindObjectOfType(Type type) { return PlayerHost.FindAll(type, false).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}
}
