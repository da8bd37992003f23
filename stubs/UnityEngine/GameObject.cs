// Stand-in for the Unity engine: GameObject holding a Transform and components, active state and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool asset;
		bool selfActive = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			this.components.Add(t);
			PlayerHost.objects.Add(this);
			if (components != null)
				foreach (Type c in components) AddComponent(c);
		}

		// Used by Instantiate: a bare object with its transform, not yet activated.
		internal static GameObject CreateBare(string name, bool active)
		{
			GameObject go = new GameObject(name);
			go.selfActive = active;
			return go;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is accepted here; Unity requires a layer from 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here; Unity rejects a tag that is not defined in its tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return !destroyed && !asset && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			PlayerHost.SyncTree(this);
		}

		public Component AddComponent(Type componentType) { return PlayerHost.Add(this, componentType, true); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

		internal IEnumerable<T> InChildren<T>(bool includeInactive)
		{
			foreach (Transform t in transform.SelfAndDescendants())
				if (includeInactive || t.gameObject.activeInHierarchy)
					foreach (T c in t.gameObject.GetComponents<T>()) yield return c;
		}

		public T GetComponentInChildren<T>() { return InChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return InChildren<T>(false).ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return InChildren<T>(includeInactive).ToArray(); }

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c) return c;
			return default(T);
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		// Every behaviour of an active object that has the method receives it, disabled ones too.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					received |= PlayerHost.Send(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active objects only; a name with '/' is a path from a root object.
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in PlayerHost.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != parts[0]) continue;
				if (name.StartsWith("/") && go.transform.parent != null) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}
