// Stand-in for the Unity engine: component life cycle (Awake, OnEnable, Start, OnDisable, OnDestroy), messages found by reflection, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class PlayerHost
	{
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static int suspendSync;

		// The most derived method of that name (any access level) with no parameter, or one when withArgument.
		internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			if (methods.TryGetValue((type, name, withArgument), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(AnyInstance).Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0))
					?? candidates.FirstOrDefault(m => m.GetParameters().Length <= 1);
				if (found != null) break;
			}
			methods[(type, name, withArgument)] = found;
			return found;
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, false);
			if (m == null || m.GetParameters().Length != 0) return null;
			return Invoke(mb, m, null);
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
			catch (ArgumentException e) { Debug.LogException(e, mb); }
			return null;
		}

		// SendMessage: true when the behaviour has the method.
		internal static bool Send(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, value != null);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			object r = Invoke(mb, m, args);
			if (r is IEnumerator e && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e, null);
			return true;
		}

		internal static Component Add(GameObject go, Type type, bool sync)
		{
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("Cannot add component of type '" + type.Name + "'.");
				return null;
			}
			// Only the attribute's first type is added here, while Unity adds every type that a
			// RequireComponent names.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(req.m_Type0) == null) Add(go, req.m_Type0, true);
			if (type == typeof(Transform)) return go.transform;
			if (type == typeof(RectTransform)) return MakeRect(go);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (sync && c is MonoBehaviour mb) Sync(mb);
			return c;
		}

		static RectTransform MakeRect(GameObject go)
		{
			if (go.transform is RectTransform r) return r;
			Transform old = go.transform;
			r = new RectTransform();
			r.go = go;
			r.CopyPlacement(old);
			r.parentT = old.parentT;
			if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
			foreach (Transform c in old.children) { c.parentT = r; r.children.Add(c); }
			go.components[0] = r;
			old.destroyed = true;
			return r;
		}

		// Brings a behaviour in line with its object's state: Awake once active, OnEnable/OnDisable as it goes live or not.
		internal static void Sync(MonoBehaviour mb)
		{
			if (suspendSync > 0 || mb.go == null || mb.destroyed) return;
			bool active = mb.go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed) return;
				active = mb.go.activeInHierarchy;
			}
			bool live = active && mb.enabledFlag;
			if (live != mb.live)
			{
				mb.live = live;
				Call(mb, live ? "OnEnable" : "OnDisable");
			}
			if (!active) StopCoroutines(mb, c => true);
		}

		internal static void SyncTree(GameObject go)
		{
			if (suspendSync > 0) return;
			foreach (Transform t in go.transform.SelfAndDescendants())
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour mb) Sync(mb);
		}

		// Destroy

		static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();

		internal static void QueueDestroy(Object obj, float delay)
		{
			destroys.Add((obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			var due = destroys.Where(d => d.due <= Time.time).ToList();
			destroys.RemoveAll(d => d.due <= Time.time);
			foreach (var d in due) if (d.obj) DestroyNow(d.obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				DestroyTree(go);
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.go?.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
			}
			c.destroyed = true;
		}

		// Coroutines

		static readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && which(co)) { co.done = true; coroutines.Remove(co); }
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, co.owner); moved = false; co.stack.Clear(); }
				if (co.done) return;
				if (!moved)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.waitFrame = Time.frameCount;
				if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || co.waitFrame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= co.waitUntil;
			if (w is Coroutine other) return other.done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is WWW www) return www.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (Ready(co, endOfFrame)) Advance(co);
			}
		}

		// Invoke

		class Pending { public MonoBehaviour owner; public string name; public float due; public float rate; }
		static readonly List<Pending> invokes = new List<Pending>();

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			invokes.Add(new Pending { owner = owner, name = name, due = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			invokes.RemoveAll(p => p.owner == (object)owner && (name == null || p.name == name));
		}

		static void RunInvokes()
		{
			foreach (Pending p in invokes.ToArray())
			{
				if (!invokes.Contains(p) || Time.time < p.due) continue;
				if (!p.owner) { invokes.Remove(p); continue; }
				if (p.rate > 0) p.due += p.rate; else invokes.Remove(p);
				MethodInfo m = FindMethod(p.owner.GetType(), p.name, false);
				if (m == null) Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.name + " couldn't be called.");
				else Invoke(p.owner, m, null);
			}
		}
	}
}
